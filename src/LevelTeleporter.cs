/*
 * Pressing 1, 2 or 0 loads one of three scenes straight away, with no fade and no save.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelTeleporter : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            SceneManager.LoadScene("Level_Town");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2)) {
            SceneManager.LoadScene("Level_Roofs");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha0)) {
            SceneManager.LoadScene("test");
        }
    }
}
