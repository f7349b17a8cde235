/*
 * Shows a control hint for each movement tutorial in a tagged UI Text, worded for keyboard or
 * joystick. Each tutorial has three methods: a Start method that schedules its Show method after a
 * delay, an End method that cancels pending shows and blanks the text, and the Show method itself.
 * The Start and End methods are private and nothing here calls them, so they run only through
 * name-based calls such as Unity messages. The climb and high-jump Start methods also switch those
 * abilities on in the player controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

    private Text TutorialText;
    /// <summary>
    /// Only its useJoystick flag is read, and only when a hint is shown, so switching input devices
    /// after that leaves the old wording on screen.
    /// </summary>
    private CameraController player;

    void Awake() {
        TutorialText = GameObject.FindGameObjectWithTag("TutorialText").GetComponent<Text>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<CameraController>();
    }

    void Start () {
        // The text stays blank until a tutorial's delayed Show method fires.
        TutorialText.text = string.Empty;
    }

    void TutorialWalkStart() {
        Debug.Log("Walk tutorial started.");
        // Because of the 6 s delay, a player who reaches the walk End trigger within six seconds
        // never sees this hint.
        Invoke("ShowWalkText", 6.0f);
    }

    void TutorialWalkEnd() {
        Debug.Log("Walk tutorial ended.");
        // CancelInvoke with no arguments drops every pending Invoke on this component. Ending any
        // tutorial therefore also cancels another tutorial's hint that is still waiting.
        CancelInvoke();
        TutorialText.text = string.Empty;
    }

    void ShowWalkText() {
        if (!player.useJoystick) {
            TutorialText.text = "Move [MOUSE] to Look.\nPress [W,A,S,D] to Move.";
        }
        else {
            TutorialText.text = "[RIGHT STICK] to Look.\n[LEFT STICK] to Move.";
        }
    }

    void TutorialSprintStart() {
        Debug.Log("Sprint tutorial started.");
        Invoke("ShowSprintText", 0.25f);
    }

    void TutorialSprintEnd() {
        Debug.Log("Sprint tutorial ended.");
        CancelInvoke();
        TutorialText.text = string.Empty;
    }

    void ShowSprintText() {
        if (!player.useJoystick) {
            TutorialText.text = "Tap [LEFT SHIFT] while moving to run.";
        }
        else {
            TutorialText.text = "Tap [X] while moving to run.";
        }
    }

    void TutorialJumpStart() {
        Debug.Log("Jump tutorial started.");
        Invoke("ShowJumpText", 4.0f);
    }

    void TutorialJumpEnd() {
        Debug.Log("Jump tutorial ended.");
        CancelInvoke();
        TutorialText.text = string.Empty;
    }

    void ShowJumpText() {
        if (!player.useJoystick) {
            TutorialText.text = "Press [SPACE] to Jump";
        }
        else {
            TutorialText.text = "Press [RB] to Jump";
        }
    }

    void TutorialCrouchStart() {
        Debug.Log("Crouch tutorial started.");
        Invoke("ShowCrouchText", 4.0f);
    }

    void TutorialCrouchEnd() {
        Debug.Log("Crouch tutorial ended.");
        CancelInvoke();
        TutorialText.text = string.Empty;
    }

    void ShowCrouchText() {
        if (!player.useJoystick) {
            TutorialText.text = "Hold [C] to Crouch.";
        }
        else {
            TutorialText.text = "Hold [LB] to Crouch.";
        }
    }

    void TutorialCrouchJumpStart() {
        Debug.Log("Crouch Jump tutorial started.");
        Invoke("ShowCrouchJumpText", 0.25f);
    }

    void TutorialCrouchJumpEnd() {
        Debug.Log("Crouch Jump tutorial ended.");
        CancelInvoke();
        TutorialText.text = string.Empty;
    }

    void ShowCrouchJumpText() {
        if (!player.useJoystick) {
            TutorialText.text = "Crouch [C] can be done during a jump [SPACE].";
        }
        else {
            TutorialText.text = "Crouch [LB] can be done during a jump [RB].";
        }
    }

    void TutorialClimbStart() {
        // Climbing is enabled as soon as this tutorial starts. Nothing in this class turns it off
        // again, so it stays enabled after TutorialClimbEnd.
        GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlatformerController>().climbEnabled = true;

        Debug.Log("Climb tutorial started.");
        Invoke("ShowClimbText", 0.25f);
    }

    void TutorialClimbEnd() {
        Debug.Log("Climb tutorial ended.");
        CancelInvoke();
        TutorialText.text = string.Empty;
    }

    void ShowClimbText() {
        if (!player.useJoystick) {
            TutorialText.text = "Hold [LEFT CLICK] to grab ledges.\nHold [W] to climb while grabbing.";
        }
        else {
            TutorialText.text = "Hold [RT] to grab ledges.\nMove forward to climb while grabbing.";
        }
    }

    void TutorialHighJumpStart() {
        // As with climbing, crouch-jumping stays enabled once it is set here.
        GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlatformerController>().crouchJumpEnabled = true;

        Debug.Log("HighJump tutorial started.");
        Invoke("ShowHighJumpText", 0.25f);
    }

    void TutorialHighJumpEnd() {
        Debug.Log("HighJump tutorial ended.");
        CancelInvoke();
        TutorialText.text = string.Empty;
    }

    void ShowHighJumpText() {
        if (!player.useJoystick) {
            TutorialText.text = "Jump [SPACE] while crouching [C] to jump even higher.";
        }
        else {
            TutorialText.text = "Jump [RB] while crouching [LB] to jump even higher.";
        }
    }
}
