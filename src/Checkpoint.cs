/*
 * Moves and rotates the object found by the Respawn tag onto this checkpoint's MyRespawnPoint the
 * first time a Player-tagged collider enters the trigger; any later entry does nothing.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
    private GameObject RespawnPoint;

    public GameObject MyRespawnPoint;

    private bool Used;

    private void Awake()
    {
        RespawnPoint = GameObject.FindGameObjectWithTag("Respawn");
        Used = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && Used == false)
        {
            RespawnPoint.transform.position = MyRespawnPoint.transform.position;
            RespawnPoint.transform.rotation = MyRespawnPoint.transform.rotation;
            Used = true;
        }
    }

}
