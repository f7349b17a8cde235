/*
 * Relays the player entering or leaving this trigger to Receiver by calling the named methods
 * through SendMessage. With OneUse, enter and exit are each tracked by their own flag, so each can
 * fire once.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour
{
    public bool ReceiverIsMusicPlayer;

    public GameObject Receiver;
    public string OnEnterFunction;
    public string OnExitFunction;

    public bool OneUse;
    bool EnterUsed;
    bool ExitUsed;

    // Use this for initialization
    void Start()
    {
        if (ReceiverIsMusicPlayer)
        {
            // Replaces any Receiver set in the inspector with the object tagged MusicPlayer.
            Receiver = GameObject.FindGameObjectWithTag("MusicPlayer");
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged Player send the messages; other objects entering are ignored.
        if (other.CompareTag("Player"))
        {
            if (OnEnterFunction != string.Empty)
            {
                if (OneUse && !EnterUsed)
                {
                    // SendMessage calls the named method on every script attached to Receiver.
                    Receiver.SendMessage(OnEnterFunction);
                    EnterUsed = true;
                }
                else if (!OneUse)
                {
                    Receiver.SendMessage(OnEnterFunction);
                }
            }

        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (OnExitFunction != string.Empty)
            {
                if (OneUse && !ExitUsed)
                {
                    Receiver.SendMessage(OnExitFunction);
                    ExitUsed = true;
                }
                else if (!OneUse)
                {
                    Receiver.SendMessage(OnExitFunction);
                }
            }
        }
    }


}
