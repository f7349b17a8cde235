/*
 * Places the tagged Player on the tagged Respawn point at load and again on every Respawn call,
 * hiding the move behind a full-screen Image fade. Respawn starts three timed steps at once: a
 * coroutine that freezes movement, a fade to opaque, and a delayed MovePlayer that teleports the
 * player, levels the camera and fades back in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Spawning : MonoBehaviour {

    private GameObject PlayerSpawnPoint;
    private GameObject Player;
    private Image Fade;
    public GameObject Screen;
    public AudioClip RespawnSound;

    public float FadeInTime = 1.0f;
    public float FadeOutTime = 0.25f;

    void Awake() {
        //get gameObject
        PlayerSpawnPoint = GameObject.FindGameObjectWithTag("Respawn");

        Player = GameObject.FindGameObjectWithTag("Player");
        Player.transform.position = PlayerSpawnPoint.transform.position;
        Player.transform.rotation = PlayerSpawnPoint.transform.rotation;

        Fade = Screen.GetComponent<Image>();

        // The overlay starts as transparent white. DOFade tweens only alpha, so the screen always
        // fades to and from white.
        Fade.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
    }

    public void Respawn() {
        StartCoroutine(FreezePlayer());
        FadeOut();
        // With the defaults, the player moves at 0.25 s while the screen is fully white. The
        // freeze ends at 1.0 s, partway through the 1.0 s fade-in that runs from 0.25 s to 1.25 s.
        Invoke("MovePlayer", FadeOutTime);
    }

    private void MovePlayer() {
        Player.transform.position = PlayerSpawnPoint.transform.position;
        Player.transform.rotation = PlayerSpawnPoint.transform.rotation;

        Transform mainCam = GameObject.FindWithTag("MainCamera").transform;
        // Zero euler angles give the camera an identity world rotation, which clears pitch, yaw
        // and roll together.
        mainCam.eulerAngles = Vector3.zero;

        FadeIn();
    }

    public void FadeOut() {
        GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<AudioSource>().PlayOneShot(RespawnSound);
        Fade.DOFade(1.0f, FadeOutTime);
    }

    public void FadeIn() {
        Fade.DOFade(0.0f, FadeInTime);
    }

    private IEnumerator FreezePlayer() {
        Player.GetComponent<FPSPlatformerController>().canMove = false;
        yield return new WaitForSeconds(FadeInTime);
        Player.GetComponent<FPSPlatformerController>().canMove = true;
    }
}
