/*
 * Credits one of six NPC encounters the first time its conversation starts in a scene: it sets the
 * global flag, increments the conversation count, plays the HUD animation and saves. Start marks
 * it as already collected when the saved flag is set, so a revisit does not count again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPCCollectable : MonoBehaviour {
    
    public int npcEncounter;
    HUD hud;
    
    Collectables Col;
    NPCInteraction npc;

    bool Collected;
   
  
    void Awake()
    {
        Col = GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>();
        hud = GameObject.Find("Canvas").GetComponent<HUD>();
    }

    // Use this for initialization
    void Start () {

        // npcEncounter values outside 1-6 match no flag, so they start uncollected on every load.
        if (npcEncounter == 1 && Col.npcEncounter1)
        {
            Collected = true;
        }
        else if (npcEncounter == 2 && Col.npcEncounter2)
        {
            Collected = true;
        }
        else if (npcEncounter == 3 && Col.npcEncounter3)
        {
            Collected = true;
        }
        else if (npcEncounter == 4 && Col.npcEncounter4)
        {
            Collected = true;
        }
        else if (npcEncounter == 5 && Col.npcEncounter5)
        {
            Collected = true;
        }
        else if (npcEncounter == 6 && Col.npcEncounter6)
        {
            Collected = true;
        }

    }
	
	// Update is called once per frame
	void Update () {

	}

    public void StartConvo()
    {
        if (!Collected)
        {
            // Flags are set before the save below so the saved data includes this encounter.
            CheckOffGlobal();
            Col.ConversationsHad++;

            // The HUD maps this number to a slot, e.g. 5 animates into slot 2.
            hud.PlayCollectionAnimation(npcEncounter);

            Collected = true;

            // Save!
            GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>().SaveAllData();
        }
        else
        {
          
        }

    }

    void CheckOffGlobal()
    {
        if (npcEncounter == 1)
        {
            Col.npcEncounter1 = true;
        }
        else if (npcEncounter == 2)
        {
            Col.npcEncounter2 = true;
        }
        else if (npcEncounter == 3)
        {
            Col.npcEncounter3 = true;
        }
        else if (npcEncounter == 4)
        {
            Col.npcEncounter4 = true;
        }
        else if (npcEncounter == 5)
        {
            Col.npcEncounter5 = true;
        }
        else if (npcEncounter == 6)
        {
            Col.npcEncounter6 = true;
        }

        // The second ending unlocks only once all six flags are set and end1Unlocked is already
        // true; otherwise it is left as it is.
        if (Col.npcEncounter1 && Col.npcEncounter2 && Col.npcEncounter3 && Col.npcEncounter4 &&
            Col.npcEncounter5 && Col.npcEncounter6 && Col.end1Unlocked == true)
        {
            GameObject.FindGameObjectWithTag("GlobalData")
                .GetComponent<Collectables>().end2Unlocked = true;
        }

    }

    public void Convo1()
    {

    }
}
