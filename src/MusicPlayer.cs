using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays an intro clip once, then switches to a looping clip. Its private methods are called by
/// name through SendMessage or Invoke, for example from PlayerTrigger, so renaming them breaks
/// those calls silently.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    AudioSource audioSource;

    // Set these up in the unity inspector
    public AudioClip TownSong; // The intro to the music
    public AudioClip TownLoop; // The loopable bit

    // Playback flags
    public bool TownLoopReady;
    public bool TownSongDone;
    public bool TownSongPlaying;

    void Awake()
    {
        // Store a reference to the audiosource as a variable
        audioSource = GetComponent<AudioSource>();
        
        // Keep this object between scenes
        DontDestroyOnLoad(transform.gameObject);
    }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // If the town song has finished, but the loop hasnt started, play it.
        if (TownLoopReady && TownSongDone && !TownSongPlaying)
        {
            Debug.Log("Playing Town Loop");

            // Both TownLoopReady and TownSongDone must be set before the loop starts: one by a
            // trigger, one by the timer started in PlayTownSong.
            audioSource.clip = TownLoop;
            audioSource.loop = true;
            audioSource.Play();

            audioSource.volume = 0.2f;

            // Set the playback flags to false so this doesnt happen every frame
            TownLoopReady = false;
            TownSongPlaying = false;
        }
    }


    /// <summary>
    /// Reached only by name, so the compiler shows no caller for it.
    /// </summary>
    private void PlayTownSong()
    {
        audioSource.clip = TownSong;
        audioSource.loop = false;
        audioSource.Play();

        // The loop becomes eligible 5 seconds after the intro ends. For a 60 s intro, TownSongDone
        // is set at 65 s.
        Invoke("TownSongFinished", (TownSong.length + 5)); // 5 is buffer 

    }

    private void TownSongFinished()
    {
        TownSongDone = true;
    }

    private void CanPlayTownLoop()
    {
        TownLoopReady = true;
    }

    // Fade out song
    private void FadeOutSong()
    {
        audioSource.DOFade(0, 6);
    }


}
