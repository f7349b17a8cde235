/*
 * Drives a full-screen black Image: opaque in Awake, faded clear after a delay in Start, and back
 * to opaque when FadeOut is called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadeInOut : MonoBehaviour
{
    Image Fade;

    public GameObject Screen;

    public float FadeInTime = 0.5f;

    public float FadeOutTime = 0.5f;

    bool ReadyToExit;

    // Use this for initialization
    void Awake()
    {
        ReadyToExit = false;

        Fade = Screen.GetComponent<Image>();
        Fade.color = new Vector4(0, 0, 0, 1);
    }

    void Start()
    {
        // With the defaults the screen stays black until 0.5 s and is fully clear at 1 s.
        Sequence s = DOTween.Sequence();
        s.AppendInterval(FadeInTime); // Wait for the fade in of the other script
        s.Append(Fade.DOFade(0, FadeInTime));
    }


    public void FadeOut()
    {
        Fade.DOFade(1, FadeOutTime);
    }

    void FadeIn()
    {
        Fade.DOFade(0, FadeInTime);
    }


}
