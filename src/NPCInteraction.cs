/*
 * Runs an NPC's proximity prompt and typewriter dialogue. Each frame, Update measures the player's
 * distance, picks the sprite animation and handles the Interact button; while talking, it points
 * the camera at the NPC and freezes the player. Interact fetches the NPC's collection text once,
 * then starts or advances the dialogue. AnimateText types a line, while SkipToNextText completes
 * it, moves on, or wraps back and ends. When talking ends in range, EncounterFunction is sent once
 * to EncounterFunctionObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NPCInteraction : MonoBehaviour
{
    CameraController cam;

    public bool isACar;


    public float TalkingDistance = 6f;

    public GameObject mySprite;

    public TextMesh AlertText;

    public Text myText;

    public GameObject myFace;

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

    bool hasBeenEncountered;
    bool EncounterTrigger;
    public string EncounterFunction;
    public GameObject EncounterFunctionObject;

    GameObject player;

    public NPCCollection collection;
    bool collected;


    public bool interactionEnabled = true;


    /// <summary>
    /// Default lines, replaced by the NPC's collection text on the first interaction when a
    /// collection is assigned.
    /// </summary>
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

        // The text element is found by tag, so every NPC writes to the same on-screen Text.
        myText = GameObject.FindGameObjectWithTag("NPCText").GetComponent<Text>();

        myText.text = string.Empty;

    }

    private void Start()
    {
        cam = Camera.main.GetComponent<CameraController>();
    }

    // Update is called once per frame
    void Update()
    {
        // How far away the player is
        DistanceFromPlayer = Vector3.Distance(transform.position, player.transform.position);

        // If close to player, show [E] over head
        Animate();

        TalkingNoise();


        // Sudo Update, front end of coroutine
        if (Input.GetButtonDown("Interact"))
        {
            // Runs before CanTalkToPlayer is recomputed below, so a press is judged by the
            // previous frame's range check.
            Interact();
        }


        // Check whether we are close enough to the player to talk
        if (DistanceFromPlayer <= TalkingDistance && player.GetComponent<FPSPlatformerController>().grounded && interactionEnabled)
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
            if(Camera.main.GetComponent<CameraController>().useJoystick == false)
            {
                if (isACar == false)
                {
                    AlertText.text = "[E]";
                }
                else // is a car
                {
                    AlertText.text = "[E] Drive";
                }
            }
            else // if joystick
            {
                if (isACar == false)
                {
                    AlertText.text = "[Y]";
                }
                else // is a car
                {
                    AlertText.text = "[Y] Drive";
                }
            }

        }
        else
        {
            // Leaving range stops typing and resets progress, so the next press begins again at
            // the first line.
            StopAllCoroutines();
            AlertText.text = string.Empty;
            currentlyDisplayingText = 0;
            HasStartedTalking = false;
            IsTalking = false;
        }

        // Begin Looking at target if talking
        if (HasStartedTalking)
        {
            // Turn on the has talked flag
            hasBeenEncountered = true;

            // Aims the camera 3 units above the NPC's pivot.
            cam.LookAtTargetPosition(transform.position + new Vector3(0, 3, 0));
            player.GetComponent<FPSPlatformerController>().canMove = false;


            // Cars send EncounterFunction every frame while talking, not just once.
            if (isACar)
            {
                EncounterFunctionObject.SendMessage(EncounterFunction);
            }


        }
        else // Stop looking when finished talking || or out of range
        {
            cam.StopLooking();

            if (CanTalkToPlayer)
            {
                // Once dialogue ends in range, movement returns and EncounterFunction fires at
                // most once per NPC instance.
                player.GetComponent<FPSPlatformerController>().canMove = true;

                // If encountered and not yet triggered, communicate with unity function
                if (hasBeenEncountered && EncounterTrigger == false)
                {
                    // If we are unity ref, send the function
                    if (EncounterFunctionObject != null)
                    {
                        EncounterFunctionObject.SendMessage(EncounterFunction);
                    }

                    EncounterTrigger = true;
                }

            }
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
                if (collection)
                {
                    // StartConvo runs before GetConvoText, so when it credits an encounter the
                    // count already includes it, e.g. a count of 0 becomes 1 and entry 1 is read.
                    if (GetComponent<NPCCollectable>() != null)
                    {
                        GetComponent<NPCCollectable>().StartConvo();
                    }

                    // Set even when no NPCCollectable exists, so the collection text is fetched
                    // only once per instance.
                    collected = true;

                    goatText = collection.GetConvoText();

                }

            }


            // The first press starts typing; later presses go through SkipToNextText.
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

            // Talking cycles two frames; distant and idle show one.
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

        // A line still being typed differs from the full string, so the first press completes it
        // and a second press advances.
        if (myText.text != goatText[currentlyDisplayingText])
        {
            myText.text = goatText[currentlyDisplayingText];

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

        // Blips every 0.1 s until TalkingNoise cancels them on the first Update where IsTalking is
        // false.
        InvokeRepeating("PlayTalkingNoise", 0f, 0.1f);

        // Runs to Length inclusive so the last step shows the whole line; "Try it!" takes 8 steps
        // of at least 0.03 s each.
        for (int i = 0; i < goatText[currentlyDisplayingText].Length + 1; i++)
        {
            myText.text = goatText[currentlyDisplayingText].Substring(0, i);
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




}
