/*
 * Holds the unlock flags, six character-encounter flags and a conversation count as public fields.
 * Awake sets each flag true only when its stored int is exactly 1, so a missing key (read as 0)
 * gives false. SaveAllData writes the same keys back, flags as 1 or 0 and the count unchanged,
 * then saves to disk. Scenes.Globals makes this object only when nothing tagged GlobalData exists,
 * so the one kept by DontDestroyOnLoad carries its values from scene to scene.
 */
using UnityEngine;

/// <summary>
/// The player's progress, on the object tagged GlobalData. It is read back from PlayerPrefs on load,
/// kept across scene loads, and written back by SaveAllData.
/// </summary>
public class Collectables : MonoBehaviour
{
    public bool roofsUnlocked;
    public bool end1Unlocked;
    public bool end2Unlocked;
    public bool gameBeaten;

    public bool npcEncounter1;
    public bool npcEncounter2;
    public bool npcEncounter3;
    public bool npcEncounter4;
    public bool npcEncounter5;
    public bool npcEncounter6;

    public int ConversationsHad;

    void Awake()
    {
        roofsUnlocked = PlayerPrefs.GetInt("roofsUnlocked") == 1;
        end1Unlocked = PlayerPrefs.GetInt("end1Unlocked") == 1;
        end2Unlocked = PlayerPrefs.GetInt("end2Unlocked") == 1;
        gameBeaten = PlayerPrefs.GetInt("gameBeaten") == 1;
        npcEncounter1 = PlayerPrefs.GetInt("npcEncounter1") == 1;
        npcEncounter2 = PlayerPrefs.GetInt("npcEncounter2") == 1;
        npcEncounter3 = PlayerPrefs.GetInt("npcEncounter3") == 1;
        npcEncounter4 = PlayerPrefs.GetInt("npcEncounter4") == 1;
        npcEncounter5 = PlayerPrefs.GetInt("npcEncounter5") == 1;
        npcEncounter6 = PlayerPrefs.GetInt("npcEncounter6") == 1;
        ConversationsHad = PlayerPrefs.GetInt("ConversationsHad");

        // Keep this object between scenes
        DontDestroyOnLoad(transform.gameObject);
    }

    /// <summary>
    /// Changes made in memory reach PlayerPrefs only when this runs. Each key here must match its
    /// counterpart in Awake one for one.
    /// </summary>
    public void SaveAllData()
    {
        PlayerPrefs.SetInt("roofsUnlocked", roofsUnlocked ? 1 : 0);
        PlayerPrefs.SetInt("end1Unlocked", end1Unlocked ? 1 : 0);
        PlayerPrefs.SetInt("end2Unlocked", end2Unlocked ? 1 : 0);
        PlayerPrefs.SetInt("gameBeaten", gameBeaten ? 1 : 0);
        PlayerPrefs.SetInt("npcEncounter1", npcEncounter1 ? 1 : 0);
        PlayerPrefs.SetInt("npcEncounter2", npcEncounter2 ? 1 : 0);
        PlayerPrefs.SetInt("npcEncounter3", npcEncounter3 ? 1 : 0);
        PlayerPrefs.SetInt("npcEncounter4", npcEncounter4 ? 1 : 0);
        PlayerPrefs.SetInt("npcEncounter5", npcEncounter5 ? 1 : 0);
        PlayerPrefs.SetInt("npcEncounter6", npcEncounter6 ? 1 : 0);
        PlayerPrefs.SetInt("ConversationsHad", ConversationsHad);
        PlayerPrefs.Save();
    }
}
