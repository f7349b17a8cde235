/*
 * Tints this object's mesh with the Unity preset colour that matches chosenColor when it loads.
 * Because of ExecuteInEditMode, this happens in the editor as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SimpleColor : MonoBehaviour {

    public ChosenColor chosenColor;

	void Awake () {

        if (chosenColor == ChosenColor.Red) {
            // Renderer.material gives this renderer its own material copy, so the tint does not
            // change other objects that share the material. A value with no matching branch leaves
            // the colour untouched.
            GetComponent<MeshRenderer>().material.color = Color.red;
        }
        else if (chosenColor == ChosenColor.Blue) {
            GetComponent<MeshRenderer>().material.color = Color.blue;
        }
        else if (chosenColor == ChosenColor.Green) {
            GetComponent<MeshRenderer>().material.color = Color.green;
        }
        else if (chosenColor == ChosenColor.Yellow) {
            GetComponent<MeshRenderer>().material.color = Color.yellow;
        }
        else if (chosenColor == ChosenColor.Magenta) {
            GetComponent<MeshRenderer>().material.color = Color.magenta;
        }
        else if (chosenColor == ChosenColor.Cyan) {
            GetComponent<MeshRenderer>().material.color = Color.cyan;
        }
        else if (chosenColor == ChosenColor.Black) {
            GetComponent<MeshRenderer>().material.color = Color.black;
        }
        else if (chosenColor == ChosenColor.Grey) {
            GetComponent<MeshRenderer>().material.color = Color.gray;
        }
        else if (chosenColor == ChosenColor.White) {
            GetComponent<MeshRenderer>().material.color = Color.white;
        }
        else if (chosenColor == ChosenColor.Clear) {
            // Color.clear has alpha 0, so whether the mesh still shows depends on whether its
            // shader uses alpha.
            GetComponent<MeshRenderer>().material.color = Color.clear;
        }

    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
