/*
 * Handles scene changes and the choice of ending. Each public GoTo method may set and save unlock
 * flags on the Collectables component of the GlobalData object. It then starts the FadeInOut fade
 * on the LevelScripts object and uses Invoke to run a matching Load method, which calls
 * SceneManager.LoadScene once the fade time has passed. GoToEndOfGame picks between the two
 * endings from six encounter flags. The EndSkyBox toggles are separate helpers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEvents : MonoBehaviour {

    public GameObject EndSkyBox;

	void Start () {
        // The check lets this component sit in a level that has no EndSkyBox assigned.
        if (EndSkyBox != null)
            EndSkyBox.SetActive(false);
	}

	void Update () {
	
	}

    public void EnableTownEndSkybox() {
        EndSkyBox.SetActive(true);
    }

    public void DisableTownEndSkybox() {
        EndSkyBox.SetActive(false);
    }

    ///////////
    //Routers//
    ///////////


    public void GoToRoofs() {
        // The unlock and save happen at once; only the scene load waits for the fade.
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().roofsUnlocked = true;
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().SaveAllData();

        FadeInOut fio = GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<FadeInOut>();
        fio.FadeOut();
        // Invoke finds LoadRoofs by its name string, so renaming any Load method breaks its route
        // without a compile error. The load waits exactly FadeOutTime.
        Invoke("LoadRoofs", fio.FadeOutTime);
    }

    public void GoToTestEnd() {

        FadeInOut fio = GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<FadeInOut>();
        fio.FadeOut();
        Invoke("LoadTestEnd", fio.FadeOutTime);
    }

    void LoadRoofs() {
        SceneManager.LoadScene("Level_Roofs");
    }

    void LoadTestEnd() {
        SceneManager.LoadScene("test_ending");
    }

    public void GoToEndOfGame() {
        // Ending 2 needs all six encounter flags set. A single missing flag, such as encounter 4,
        // sends the player to ending 1.
        if (GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().npcEncounter1 &&
            GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().npcEncounter2 &&
            GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().npcEncounter3 &&
            GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().npcEncounter4 &&
            GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().npcEncounter5 &&
            GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().npcEncounter6) {
            GoToEnd2();
        }
        else {
            GoToEnd1();
        }
    }

    public void GoToEnd1() {
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().end1Unlocked = true;
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().SaveAllData();

        FadeInOut fio = GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<FadeInOut>();
        fio.FadeOut();
        Invoke("LoadEnd1", fio.FadeOutTime);
    }

    void LoadEnd1() {
        SceneManager.LoadScene("level_end1");
    }

    public void GoToEnd2() {
        // This route unlocks ending 1 as well as ending 2.
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().end1Unlocked = true;
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().end2Unlocked = true;
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().SaveAllData();

        FadeInOut fio = GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<FadeInOut>();
        fio.FadeOut();
        Invoke("LoadEnd2", fio.FadeOutTime);
    }

    void LoadEnd2() {
        SceneManager.LoadScene("level_end2");
    }


    public void GoToFalseEndCutscene() {
        // The NPC is found by its exact object name, and its interaction is switched off before
        // the longer wait begins.
        GameObject.Find("NPC_Rosey 1").GetComponent<NPCInteraction>().interactionEnabled = false;

        FadeInOut fio = GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<FadeInOut>();
        fio.FadeOut();
        // Cutscene routes wait 2 s beyond the fade before loading.
        Invoke("LoadFalseEndCutscene", fio.FadeOutTime + 2.0f);
    }

    void LoadFalseEndCutscene() {
        SceneManager.LoadScene("level_end1_1");
    }

    public void GoToTitle() {
        FadeInOut fio = GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<FadeInOut>();
        // The player is moved to a fixed world position before the fade starts.
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(80.0f, 2.0f, -2.0f);
        fio.FadeOut();
        Invoke("LoadTitle", fio.FadeOutTime + 2.0f);
    }

    void LoadTitle() {
        SceneManager.LoadScene("cover");
    }


    /// <summary>
    /// This method is private and nothing in this class calls it, so it runs only through
    /// name-based calls such as Invoke or Unity messages.
    /// </summary>
    void GoToRealTrueEndCutscene() {
        FadeInOut fio = GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<FadeInOut>();
        fio.FadeOut();
        Invoke("LoadEnd3", fio.FadeOutTime + 2.0f);
    }

    void LoadEnd3() {
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().gameBeaten = true;
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().SaveAllData();
        SceneManager.LoadScene("level_end2_1");
    }

    void GoToTrueEndCutscene() {
        FadeInOut fio = GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<FadeInOut>();
        fio.FadeOut();
        Invoke("LoadEnd", fio.FadeOutTime + 2.0f);
    }

    void LoadEnd() {
        // Here gameBeaten is also saved before the return to the cover scene.
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().gameBeaten = true;
        GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().SaveAllData();
        SceneManager.LoadScene("cover");
    }
}
