/*
 * Loads the cover scene as soon as it starts.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {

    void Start () {
		Application.LoadLevel ("cover");
	}

	void Update () {
	
	}
}
