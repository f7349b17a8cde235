/*
 * Returns the conversation chosen by the global conversation count, split into dialogue lines at
 * each '/', e.g. "Hi/Bye" gives two lines.
 */
using UnityEngine;

public class NPCCollection : MonoBehaviour {

    public string[] fullConvoText;

    Collectables Col;

    public int currentIndex;

    string[] parsedText;


    void Awake()
    {
        Col = GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>();
    }


    public string[] GetConvoText()
    {
        string[] text = fullConvoText[Col.ConversationsHad].Split('/');
        currentIndex++;
        return text;
    }


}
