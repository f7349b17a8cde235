using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Earlier variant that word-wraps into a TextMesh instead of a UI Text. It has no car, encounter
/// or movement-lock handling.
/// </summary>
public class NPCInteractionOld : MonoBehaviour
{
    public CameraController cam;

    public float TalkingDistance = 6f;

    public GameObject mySprite;

    public TextMesh AlertText;

    public TextMesh myText;

    public GameObject myFace;

    /// <summary>
    /// Maximum characters per line used by ResolveTextSize.
    /// </summary>
    int TextBoxWidth = 30;

    float DistanceFromPlayer;

    public bool HasStartedTalking;
    public bool IsTalking;
    bool CanTalkToPlayer;



    AnimateTiledTexture Ani;
    MeshRenderer Rend;


    public Material AniIdle;
    public Material AniTalking;
    public Material AniDistant;

    AudioSource sound;
    public AudioClip sfxTalkStart;
    public AudioClip sfxTalkBlip;
    public AudioClip sfxTalkComplete;

    GameObject player;

    public NPCCollection collection;
    bool collected;


    public string[] goatText = { "Press E to talk to NPCs.",
            "You can press E in the middle of dialogue to skip to the end.",
            "Once a list of dialogue gets to the end, it will restart.",
            "Try it!" };

    int currentlyDisplayingText;




    // Use this for initialization
    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        Ani = mySprite.GetComponent<AnimateTiledTexture>();
        Rend = mySprite.GetComponent<MeshRenderer>();
        sound = GetComponent<AudioSource>();

        myText.text = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        // How far away the player is
        DistanceFromPlayer = Vector3.Distance(transform.position, player.transform.position);

        // If close to player, show [E] over head
        Animate();

        TalkingNoise();


        // "Engine update"
        if (Input.GetButtonDown("Interact"))
        {
            Interact();
        }


        // Check whether we are close enough to the player to talk
        if (DistanceFromPlayer <= TalkingDistance && player.GetComponent<FPSPlatformerController>().grounded)
        {
            CanTalkToPlayer = true;
        }
        else
        {
            CanTalkToPlayer = false;
        }

        // If so, show [E]
        if (CanTalkToPlayer)
        {
            AlertText.text = "[E]";

        }
        else
        {
            StopAllCoroutines();
            AlertText.text = string.Empty;
            // Unlike the newer version, this one also clears the displayed text when the player
            // leaves range.
            myText.text = string.Empty;
            currentlyDisplayingText = 0;
            HasStartedTalking = false;
            IsTalking = false;
        }

        // Begin Looking at target if talking
        if (HasStartedTalking)
        {
            cam.LookAtTargetPosition(transform.position + new Vector3(0, 3, 0));
        }
        else // Stop looking when finished talking
        {
            cam.StopLooking();
        }


    }

    void Interact()
    {

        if (CanTalkToPlayer)
        {

            // If is NPC, do the text collection thing
            if (collected == false)
            {
                // Have we got a collection populated
                if(collection)
                {
                    if (GetComponent<NPCCollectable>() != null)
                    {
                        GetComponent<NPCCollectable>().StartConvo();
                    }
                
                    collected = true;

                    goatText = collection.GetConvoText();
                
                }

            }


            if (HasStartedTalking == false)
            {
                StartCoroutine(AnimateText());
            }
            else
            {
                SkipToNextText();
            }

        }
    }

    void Animate()
    {

        //change animation based on whether we are talking
        if (CanTalkToPlayer == false) // look distant
        {
            Rend.material = AniDistant;
            Ani.frameCount = 1;
            Ani.framesPerSecond = 10;
        }
        else if (IsTalking)
        {

            Rend.material = AniTalking;
            Ani.frameCount = 2;
            Ani.framesPerSecond = 10;
        }
        else
        {
            Rend.material = AniIdle;
            Ani.frameCount = 1;
            Ani.framesPerSecond = 10;
        }

    }

    public void SkipToNextText()
    {

        StopAllCoroutines();

        // Compares against the wrapped form, because that is what was written to the TextMesh.
        if (myText.text != ResolveTextSize(goatText[currentlyDisplayingText], TextBoxWidth))
        {
            myText.text = ResolveTextSize(goatText[currentlyDisplayingText], TextBoxWidth);

            IsTalking = false;
        }
        else
        {
            currentlyDisplayingText++;

            // If finished, reset
            if (currentlyDisplayingText >= goatText.Length)
            {
                currentlyDisplayingText = 0;
                HasStartedTalking = false;

                myText.text = string.Empty;
            }
            else
            {
                StartCoroutine(AnimateText());
            }
        }
    }

    IEnumerator AnimateText()
    {

        if (HasStartedTalking == false)
        {
            sound.PlayOneShot(sfxTalkStart, 0.5f);
            HasStartedTalking = true;
        }

        IsTalking = true;

        InvokeRepeating("PlayTalkingNoise", 0f, 0.1f);

        for (int i = 0; i < goatText[currentlyDisplayingText].Length + 1; i++)
        {
            // Wraps the partial string on every step, so a word can jump to the next line as it
            // grows.
            myText.text = ResolveTextSize(goatText[currentlyDisplayingText].Substring(0, i), TextBoxWidth);
            yield return new WaitForSeconds(0.03f);
        }

        IsTalking = false;

    }

    void TalkingNoise()
    {
        if (IsTalking == false)
        {
            CancelInvoke("PlayTalkingNoise");
        }
    }

    void PlayTalkingNoise()
    {
        sound.PlayOneShot(sfxTalkBlip, 0.05f);
    }

    /// <summary>
    /// Greedy word wrap. "aaa bbb" with width 5 builds " aaa", then " aaa bbb" is too long, giving
    /// " aaa\nbbb". Each line starts with a space that the final Substring removes only from the
    /// first line. Empty input returns an empty string.
    /// </summary>
    string ResolveTextSize(string input, int lineLength)
    {

        // Split the string into it's given words
        string[] wordArray = input.Split(" "[0]);

        // For use as a holder for the new text
        string finalString = string.Empty;

        // line holder
        string tempString = string.Empty;

        // iterate through each word in the array
        foreach (string value in wordArray)
        {
            // append current word
            string testString = tempString + " " + value;

            // See if reached length
            if (testString.Length > lineLength)
            {
                // append to the final string
                finalString += tempString + "\n";

                // purge line (and add first
                tempString = value;
            }
            else
            {
                // If not yet at length limit, add to the temp string and continue
                tempString = testString;
            }
        }

        // Conclude with the remaining text
        finalString += tempString;

        // Remove the first white space
        return finalString.Substring(1, finalString.Length - 1);

    }



}
