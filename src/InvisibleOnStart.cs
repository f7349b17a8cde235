/*
 * Hides this object's mesh at load; the object and its colliders stay active.
 */
using UnityEngine;

public class InvisibleOnStart : MonoBehaviour {

    void Awake() {
        GetComponent<MeshRenderer>().enabled = false;
    }
}
