/*
 * Builds the title screen from the shared Collectables flags: locked level and ending toggles lose
 * their label and can't be clicked, found conversations are lit, and a second sprite replaces the
 * first once the game is beaten. GoToLevel fades out and, after the fade time, loads the scene
 * picked by the last SetLevel call. Each frame it shows whether a controller is connected, and the
 * U and R keys set or clear all progress before reloading the title scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScreen : MonoBehaviour {

	/// <summary>
	/// Selects the scene that LoadLevel opens: 1 is Town, 2 Roofs, 3 End1 and 4 End2, and any other
	/// value loads nothing.
	/// </summary>
	public int Level = 1;
	private Collectables Col;
	private Toggle bLv2;
	private Toggle bEnd1;
	private Toggle bEnd2;
	private Image convo1;
	private Image convo2;
	private Image convo3;
	private Image convo4;
	private Image convo5;
	private Image convo6;

	public GameObject farerSprite1;
	public GameObject farerSprite2;

	// Use this for initialization
	void Awake () {
		Col = GameObject.FindGameObjectWithTag ("GlobalData").GetComponent<Collectables> ();
	}

	void Start () {
		bLv2 = GameObject.Find ("Button Roofs").GetComponent<Toggle> ();
		bEnd1 = GameObject.Find ("Button Bad End").GetComponent<Toggle> ();
		bEnd2 = GameObject.Find ("Button True End").GetComponent<Toggle> ();

		convo1 = GameObject.Find ("Convo1").GetComponent<Image> ();
		convo2 = GameObject.Find ("Convo2").GetComponent<Image> ();
		convo3 = GameObject.Find ("Convo3").GetComponent<Image> ();
		convo4 = GameObject.Find ("Convo4").GetComponent<Image> ();
		convo5 = GameObject.Find ("Convo5").GetComponent<Image> ();
		convo6 = GameObject.Find ("Convo6").GetComponent<Image> ();


		// Clearing the text as well as disabling the toggle leaves a blank, unclickable button for
		// locked content.
		if (!Col.roofsUnlocked)
		{
			bLv2.GetComponentInChildren<Text>().text = "";
			bLv2.interactable = false;
		}

		if (!Col.end1Unlocked)
		{
			bEnd1.GetComponentInChildren<Text>().text = "";
			bEnd1.interactable = false;
		}

		if (!Col.end2Unlocked)
		{
			bEnd2.GetComponentInChildren<Text>().text = "";
			bEnd2.interactable = false;
		}

		if (Col.gameBeaten) {
			farerSprite1.SetActive(false);
			farerSprite2.SetActive(true);
		}


		if (Col.npcEncounter1)
		{
			convo1.color = new Vector4 (1, 1, 1, 1);
		}

		if (Col.npcEncounter2)
		{
			convo2.color = new Vector4 (1, 1, 1, 1);
		}

		if (Col.npcEncounter3)
		{
			convo3.color = new Vector4 (1, 1, 1, 1);
		}

		if (Col.npcEncounter4)
		{
			convo4.color = new Vector4 (1, 1, 1, 1);
		}
		
		if (Col.npcEncounter5)
		{
			convo5.color = new Vector4 (1, 1, 1, 1);
		}
		
		if (Col.npcEncounter6)
		{
			convo6.color = new Vector4 (1, 1, 1, 1);
		}
		// Restores running time and a free cursor, so the menu works whatever state the previous
		// scene left behind.
		Time.timeScale = 1;
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.U))
		{
			Col.roofsUnlocked = true;
			Col.end1Unlocked = true;
			Col.end2Unlocked = true;
			Col.gameBeaten = true;
			Col.npcEncounter1 = true;
			Col.npcEncounter2 = true;
			Col.npcEncounter3 = true;
			Col.npcEncounter4 = true;
			Col.npcEncounter5 = true;
			Col.npcEncounter6 = true;
			// Sets every flag and a count of six, then reloads so that Start redraws the fully
			// unlocked state.
			Col.ConversationsHad = 6;
			Application.LoadLevel("Cover");

		}

		if (Input.GetKeyDown(KeyCode.R))
		{
			Col.roofsUnlocked = false;
			Col.end1Unlocked = false;
			Col.end2Unlocked = false;
			Col.gameBeaten = false;
			Col.npcEncounter1 = false;
			Col.npcEncounter2 = false;
			Col.npcEncounter3 = false;
			Col.npcEncounter4 = false;
			Col.npcEncounter5 = false;
			Col.npcEncounter6 = false;
			Col.ConversationsHad = 0;
			
			// Also erases every saved PlayerPrefs entry, not only the in-memory flags.
			PlayerPrefs.DeleteAll();
			Application.LoadLevel("Cover");
			
		}

		// This is checked every frame, so connecting or removing a controller updates the
		// indicator straight away.
		if (Input.GetJoystickNames().Length > 0)
		{
			GameObject.Find ("Controller").GetComponent<Image> ().color = new Vector4(1,1,1,1);
			GameObject.Find ("ControllerText1").GetComponent<Text>().text = "DETECTED";
		}
		else{
			GameObject.Find ("Controller").GetComponent<Image> ().color = new Vector4(1,1,1,0.5f);
			GameObject.Find ("ControllerText1").GetComponent<Text>().text = "SUPPORTED";

		}

	}

	public void GoToLevel()
	{
		FadeInOut f = GameObject.FindGameObjectWithTag ("LevelScripts").GetComponent<FadeInOut> ();
		f.FadeOut ();
		// Invoke counts scaled time, so this delay relies on Start having set timeScale to 1.
		Invoke ("LoadLevel", f.FadeOutTime);
	}

	public void SetLevel(int level)
	{
		Level = level;
	}

	void LoadLevel()
	{
		if (Level == 1)
		{
			Application.LoadLevel("Level_Town");
		}
		else if (Level == 2)
		{
			Application.LoadLevel("Level_Roofs");
		}
		else if (Level == 3)
		{
			Application.LoadLevel("Level_End1");
		}
		else if (Level == 4)
		{
			Application.LoadLevel("Level_End2");
		}
	}

	public void ExitGame()
	{
		Application.Quit ();
	}

}
