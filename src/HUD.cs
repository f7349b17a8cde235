/*
 * Shows a three-slot collection HUD for the current level. Awake hides every element instantly and
 * sets each slot's target alpha to half, or to full for NPCs already met, using encounters 1-3 in
 * "Town" and 4-6 in "Roofs". PlayCollectionAnimation fades the HUD in, flies the dynamic icon into
 * the matching slot, updates the counter, then fades everything out. The per-slot alphas are the
 * state shared between Awake and each animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class HUD : MonoBehaviour
{
    public GameObject hudStatic1;
    public GameObject hudStatic2;
    public GameObject hudStatic3;

    public GameObject hudDynamic;

    public GameObject hudText;

    Vector2 hudDynamicOriginalPos;

    float hudStatic1Fade;
    float hudStatic2Fade;
    float hudStatic3Fade;

    Collectables Col;

    public string currentLevel;

    void Awake()
    {
        Debug.Log("Cursor Visibility Reference");
        Cursor.visible = false;

        Col = GameObject.FindGameObjectWithTag("GlobalData").GetComponent<Collectables>();

        // Setup Scene
        // Fade out to hide the slots
        hudStatic1.GetComponent<Image>().DOFade(0, 0); // enable when NPC is encountered
        // Zero-duration fades set the alpha at once, so every HUD element is invisible from the
        // first frame.
        hudStatic2.GetComponent<Image>().DOFade(0, 0);
        hudStatic3.GetComponent<Image>().DOFade(0, 0);
        hudDynamic.GetComponent<Image>().DOFade(0, 0);
        hudText.GetComponent<Text>().DOFade(0, 0);

        // Store the original position of the dynamic HUD element
        hudDynamicOriginalPos = hudDynamic.GetComponent<RectTransform>().anchoredPosition;

        // Half Fade the static ones
        hudStatic1Fade = 0.5f;
        hudStatic2Fade = 0.5f;
        hudStatic3Fade = 0.5f;


        // Setup HUD based on collectables save
        if (currentLevel == "Town")
        {
            if (Col.npcEncounter1)
            {
                hudStatic1Fade = 1.0f;
            }

            if (Col.npcEncounter2)
            {
                hudStatic2Fade = 1.0f;
            }

            if (Col.npcEncounter3)
            {
                hudStatic3Fade = 1.0f;
            }
        }
        else if (currentLevel == "Roofs")
        {
            // On the roofs level, encounters 4-6 light slots 1-3; any level name other than these
            // two leaves all slots at half alpha.
            if (Col.npcEncounter4)
            {
                hudStatic1Fade = 1.0f;
            }

            if (Col.npcEncounter5)
            {
                hudStatic2Fade = 1.0f;
            }

            if (Col.npcEncounter6)
            {
                hudStatic3Fade = 1.0f;
            }
        }

    }



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void PlayCollectionAnimation(int number) // 1-6-- 1-3 are first floor 4-6 are roofs
    {
        Sequence s = DOTween.Sequence();

        // Reset
        hudDynamic.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1 * (Screen.currentResolution.width / 4), -1 * (Screen.currentResolution.height / 4), 0);
        // The icon was just placed a quarter of the display resolution left and down from its
        // anchor, e.g. (-480, -270) at 1920x1080, and is reset to full scale here.
        hudDynamic.transform.DOScale(new Vector3(1, 1, 1), 0);
        // These fades use the alphas held before this call; the collected slot's alpha is raised
        // below, so it shows full on later animations.
        hudStatic1.GetComponent<Image>().DOFade(hudStatic1Fade, 0.5f);
        hudStatic2.GetComponent<Image>().DOFade(hudStatic2Fade, 0.5f);
        hudStatic3.GetComponent<Image>().DOFade(hudStatic3Fade, 0.5f);
        hudDynamic.GetComponent<Image>().DOFade(1f, 0.5f);
        hudText.GetComponent<Text>().DOFade(1f, 0.5f);

        // Timeline: slot flight at 1.5 s, counter text at 4.5 s, fade-out at 10.5 s lasting 2 s,
        // and EndAnimation at 12.5 s.
        s.PrependInterval(1.5f);

        // Numbers 1 and 4 share slot 1 because each level has three NPCs; a number outside 1-6
        // queues no flight but still runs the fade in and out.
        if (number == 1 || number == 4)
        {
            s.AppendCallback(AnimationStatic1);
            hudStatic1Fade = 1f;
        }
        else if (number == 2 || number == 5)
        {
            s.AppendCallback(AnimationStatic2);
            hudStatic2Fade = 1f;
        }
        else if (number == 3 || number == 6)
        {
            s.AppendCallback(AnimationStatic3);
            hudStatic3Fade = 1f;
        }


        s.AppendInterval(9);
        s.AppendCallback(Animation2);
        s.AppendInterval(2);
        s.AppendCallback(EndAnimation);

    }



    void AnimationStatic1()
    {
        // Moves the icon and halves its size over 3 s; the text change is timed to land as it
        // arrives.
        hudDynamic.GetComponent<RectTransform>().DOAnchorPos(hudStatic1.GetComponent<RectTransform>().anchoredPosition, 3, false);
        hudDynamic.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 3);

        Invoke("ChangeText", 3);

    }

    void AnimationStatic2()
    {
        hudDynamic.GetComponent<RectTransform>().DOAnchorPos(hudStatic2.GetComponent<RectTransform>().anchoredPosition, 3, false);
        hudDynamic.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 3);

        Invoke("ChangeText", 3);

    }

    void AnimationStatic3()
    {
        hudDynamic.GetComponent<RectTransform>().DOAnchorPos(hudStatic3.GetComponent<RectTransform>().anchoredPosition, 3, false);
        hudDynamic.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 3);

        Invoke("ChangeText", 3);

    }

    void ChangeText()
    {
        // Shows the global count out of six, e.g. "3/6" after the third conversation.
        hudText.GetComponent<Text>().text = Col.ConversationsHad + "/6";
    }

    void Animation2()
    {

        // Fade out FX
        hudStatic1.GetComponent<Image>().DOFade(0, 2);
        hudStatic2.GetComponent<Image>().DOFade(0, 2);
        hudStatic3.GetComponent<Image>().DOFade(0, 2);

        hudDynamic.GetComponent<Image>().DOFade(0, 2);
        hudText.GetComponent<Text>().DOFade(0, 2);

    }

    void EndAnimation()
    {

    }


}
