using UnityEngine;
using DG.Tweening;

public class FinalCutscene : MonoBehaviour {

	public GameObject cutsceneCamera;
	public GameObject oldCar, newCar;
	public GameObject newCarDestination;


	// Use this for initialization
	void Start ()
	{
		BeginEnding();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void BeginEnding()
	{
		//Set up the sequence of cutscene happening
		var mySequence = DOTween.Sequence();
		// The callback is placed at the very start, so the player mesh is hidden before the
		// four-second pause and the car move.
		mySequence.PrependCallback(SetAllActives);
		mySequence.AppendInterval(4f);
		mySequence.Append(newCar.transform.DOMove(newCarDestination.transform.position, 20f));

		// The second sequence runs in parallel with the first. It ends the scene after 8 seconds,
		// while the 20-second car move is still going.
		var mySequence2 = DOTween.Sequence();
		mySequence2.PrependInterval(8f);
		mySequence2.AppendCallback(EndScene);
	}


	void SetAllActives()
	{
		//Find my player and turn off the first mesh renderer in self or children
		var myPlayer = GameObject.FindGameObjectWithTag("Player");
		// Only the first MeshRenderer found on the player or its children is disabled.
		myPlayer.GetComponentInChildren<MeshRenderer>().enabled = false;
	}


	void EndScene()
	{
		//Find level scripts, get my fade in fade out script. Fade out, load main menu
		var LevelScripts = GameObject.FindGameObjectWithTag("LevelScripts");
		var fading = LevelScripts.GetComponent<FadeInOut>();
		fading.FadeOut();
		// Waits for the whole fade plus two more seconds, so the screen is fully dark before the
		// scene changes.
		Invoke("LoadGameEnd", fading.FadeOutTime + 2f);
	}


	void LoadGameEnd()
	{
		Application.LoadLevel("cover");
	}

}
