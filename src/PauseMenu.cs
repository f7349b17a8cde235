/*
 * Toggles a pause on the Pause button: it freezes time-scaled play, frees the cursor and shows the
 * pause panel, and unpausing undoes all three. A controls panel can be swapped in from the pause
 * panel, and its sensitivity labels are refreshed from their sliders every frame while it is
 * shown. On each pause, three conversation icons are coloured from the shared Collectables flags
 * for the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {

	public GameObject PauseMenuObject;
	public GameObject ControlsMenuObject;

	private bool paused;
	private bool showingControlsMenu;

	public bool dontShowBubbles;

	/// <summary>
	/// Shared progress flags, taken from the object tagged GlobalData; fetching them in Awake makes
	/// them ready before Start or the first pause.
	/// </summary>
	private Collectables Col;

	// Use this for initialization
	void Awake () {
		Col = GameObject.FindGameObjectWithTag ("GlobalData").GetComponent<Collectables> ();
	}
	
	// Use this for initialization
	void Start () {
		PauseMenuObject.SetActive (false);
		ControlsMenuObject.SetActive (false);
		paused = false;
		Time.timeScale = 1;
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
	}

	// Update is called once per frame
	void Update () {
		// Pressing Pause while paused resumes play even from the controls panel, which is hidden
		// as well.
		if( Input.GetButtonDown("Pause")){
			if (paused){
				paused = false;
				PauseMenuObject.SetActive (false);
				ControlsMenuObject.SetActive (false);
				showingControlsMenu = false;
				Time.timeScale = 1;
				Cursor.visible = false;
				Cursor.lockState = CursorLockMode.Locked;
			}
			else if (paused == false){
				paused = true;
				PauseMenuObject.SetActive (true);
				ControlsMenuObject.SetActive (false);
				// A timeScale of 0 stops time-scaled movement and physics, but Update still runs,
				// so the Pause button keeps being read.
				Time.timeScale = 0;
				Cursor.visible = true;
				Cursor.lockState = CursorLockMode.None;
				// This runs after the panel is activated because GameObject.Find, used inside it,
				// only returns active objects.
				UpdateConvos ();
			}
		}

		// Each label shows its slider value in brackets, so a value of 2.5 shows as "[2.5]".
		if (showingControlsMenu) {
			GameObject.Find ("MouseSensitivityText").GetComponent<Text>().text = "[" + GameObject.Find ("MouseSlider").GetComponent<Slider> ().value.ToString() + "]";
			GameObject.Find ("JoystickSensitivityText").GetComponent<Text>().text = "[" + GameObject.Find ("JoystickSlider").GetComponent<Slider> ().value.ToString() + "]";
		}
		else {
		}

	}

	public void Unpause(){
		paused = false;
		PauseMenuObject.SetActive (false);
		ControlsMenuObject.SetActive (false);
		showingControlsMenu = false;
		Time.timeScale = 1;
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
	}

	public void ControlsMenuShow(){
		showingControlsMenu = true;
		PauseMenuObject.SetActive (false);
		ControlsMenuObject.SetActive (true);
	}

	public void ControlsMenuHide(){
		showingControlsMenu = false;
		PauseMenuObject.SetActive (true);
		ControlsMenuObject.SetActive (false);
	}

	public void GoToMainMenu()
	{
		Time.timeScale = 1;
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
		Application.LoadLevel ("Cover");
	}

	void LoadLevel(){
		Application.LoadLevel ("Cover");
	}

	void UpdateConvos(){
		Image convo1 = GameObject.Find ("Convo1Pause").GetComponent<Image> ();
		Image convo2 = GameObject.Find ("Convo2Pause").GetComponent<Image> ();
		Image convo3 = GameObject.Find ("Convo3Pause").GetComponent<Image> ();
		
		// All three icons start at half grey, and only conversations already found are raised to
		// full white.
		convo1.color = new Vector4(0.5f, 0.5f, 0.5f, 1);
		convo2.color = new Vector4(0.5f, 0.5f, 0.5f, 1);
		convo3.color = new Vector4(0.5f, 0.5f, 0.5f, 1);
		

		if (!dontShowBubbles) {
			// Town maps encounters 1 to 3 onto the three icons and Roofs maps 4 to 6; any other
			// level leaves them grey.
			if(GameObject.Find("Canvas").GetComponent<HUD>().currentLevel == "Town")
			{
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

			}
			else if(GameObject.Find("Canvas").GetComponent<HUD>().currentLevel == "Roofs")
			{
				if (Col.npcEncounter4)
				{
					convo1.color = new Vector4 (1, 1, 1, 1);
				}
				if (Col.npcEncounter5)
				{
					convo2.color = new Vector4 (1, 1, 1, 1);
				}
				if (Col.npcEncounter6)
				{
					convo3.color = new Vector4 (1, 1, 1, 1);
				}
			}

		} else {
			// With bubbles turned off, the icons become fully transparent instead.
			convo1.color = new Vector4 (1, 1, 1, 0);
			convo2.color = new Vector4 (1, 1, 1, 0);
			convo3.color = new Vector4 (1, 1, 1, 0);
			
		}

	}
}
