/*
 * Drives the player's sprite by swapping materials on this MeshRenderer and setting
 * AnimateTiledTexture's frame count each frame from the controller, rigidbody and ledge-grab
 * state, and plays the matching sounds and dust. Update checks airborne, grounded and ledge-climb
 * states in that order, so the climb check overrides the others when it applies. Walking frames
 * are not timed by the texture's own loop: AttemptFootstep advances them at a speed-based rate and
 * fires the camera bob and alternating step sounds on two of the six frames. Jump and wall-jump
 * sounds come from events subscribed in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerAnimator : MonoBehaviour {

    public GameObject Player;
    /// <summary>
    /// Tracks which foot plays next. footStepSounds[0] and [1] alternate, so the array needs at
    /// least two clips.
    /// </summary>
    enum footState { right, left };

    FPSPlatformerController pc;
    Rigidbody rb;
    LedgeGrab pcLedge;
    AnimateTiledTexture Ani;
    MeshRenderer Rend;

    public Material AniIdle;
    public Material AniWalk;
    public Material AniJump;
    public Material AniFall;    
    public Material AniClimb1;
    public Material AniClimb2;
    public Material AniClimb3;
    public Material AniClimb4;
    public Material AniClimb5;
    public Material AniCrouch;
    public Material AniCrouchAir;

    public GameObject headDustParticles;
    public GameObject myFootParticles;
    public GameObject ledgeDustParticles;

    public AudioClip[] footStepSounds;
    public AudioClip jumpSound;
    public AudioClip highJumpSound;
    public AudioClip landSound;
    public AudioClip wallJumpSound;
    public AudioClip crouchSound;
    public AudioClip grabSound;
    public AudioClip climbSound;
    AudioSource sound;

    bool takingStep = false;
    /// <summary>
    /// A countdown measured in distance: each frame it drops by speed times deltaTime, and the next
    /// frame is shown when it reaches zero.
    /// </summary>
    public float stepTime;
    /// <summary>
    /// The reload value for stepTime. With 3.0 and a speed of 6, a frame advances every 0.5 s, so a
    /// six-frame cycle takes 3 s and gives two steps.
    /// </summary>
    public float stepSpeedModifier = 3.0f;

    /// <summary>
    /// Previous-frame copies of controller state, used to catch the moment crouching starts and the
    /// moment the player lands.
    /// </summary>
    bool crouching = false;
    bool inAir = false;
    bool sprinting = false;

    /// <summary>
    /// Latches that make the grab and climb sounds play once per grab or climb rather than every
    /// frame.
    /// </summary>
    bool playGrabSound = false;
    bool playClimbSound = false;

    /// <summary>
    /// Set by DustEnabler trigger volumes. While it is false, no dust particles are started.
    /// </summary>
    public bool nearDust;

    footState state;

    void Awake() {
        pc = GetComponentInParent <FPSPlatformerController>();
        pcLedge = GetComponentInParent <LedgeGrab>();
        rb = GetComponentInParent<Rigidbody>();
        Ani = GetComponent<AnimateTiledTexture>();
        Rend = GetComponent<MeshRenderer>();

        sound = GetComponent<AudioSource>();

        // Player must be assigned and must carry both components, or Awake throws before any
        // animation is set up.
        Player.GetComponent<FPSPlatformerController>().OnJump += PlayJump;
        Player.GetComponent<WallJump>().OnWallJump += PlayWallJump;
    }
	
	void Update () {

        sprinting = pc.isSprinting;

        //is the player in the air?
        if (!pc.GetGrounded()) {
            // Stays true until the first grounded frame, where it triggers the landing check.
            inAir = true;

            if (pcLedge.ledgeGrabbed) {
                if (!playGrabSound) {
                    if (nearDust) {
                        ledgeDustParticles.GetComponent<ParticleSystem>().Play();
                    }
                    sound.PlayOneShot(grabSound, 1.0f);
                    playGrabSound = true;
                }
            }
            else {
                // Re-arms the grab sound once the ledge is released.
                playGrabSound = false;
            }

            //play crouched air animation
            if (pc.isCrouching) {
                //crouch
                Rend.material = AniCrouchAir;
                // No footstep call runs in the air, so this sheet stays on whatever frame index
                // was last reached.
                Ani.frameCount = 6;
                Ani.framesPerSecond = 0;

            }
            //else if jumped
            else if (rb.velocity.y > 0) {
                //jump
                Rend.material = AniJump;
                Ani.frameCount = 1;
                Ani.framesPerSecond = 0;
            }           
            //else if falling
            else if (rb.velocity.y < 0) {
                // While jumpGraceRemaining is above zero, the material from the previous state
                // stays in place. A vertical velocity of exactly zero also leaves it unchanged.
                if (pc.jumpGraceRemaining <= 0) {
                    Rend.material = AniFall;
                    Ani.frameCount = 1;
                    Ani.framesPerSecond = 0;
                }
            }

            //crouch in air start
            if (pc.isCrouching && !crouching) {
                // The ground crouch sheet shows only on the first crouched air frame. From the
                // next frame crouching is true, so the crouched-air branch above wins again.
                Rend.material = AniCrouch;
                Ani.frameCount = 6;
                Ani.framesPerSecond = 0;

                crouching = true;

                sound.PlayOneShot(crouchSound, 0.25f);

            }
            //crouch in air end
            else if (!pc.isCrouching) {
                // remove crouch
                crouching = false;
            }

        }

        //grounded
        else if (pc.GetGrounded()) {

            // Raises the sprite 1.5 units while crouching without groundCrouch, and otherwise
            // keeps it at the base offset. Both positions keep z at -0.2.
            if (pc.groundCrouch == false && pc.isCrouching) {
                transform.localPosition = new Vector3(0.0f, 1.5f, -0.2f);
            }
            else {
                transform.localPosition = new Vector3(0.0f, 0.0f, -0.2f);
            }

            //handle landing sound
            if (inAir) {
                inAir = false;

                //only play landing sound if falling, stop false landing sound after wallJumping
                if (rb.velocity.y < -3) {
                    sound.PlayOneShot(landSound);

                    if (nearDust) {
                        myFootParticles.GetComponent<ParticleSystem>().Play();
                    }
                }
            }

            //crouch start
            if (pc.isCrouching && !crouching) {
                crouching = true;

                sound.PlayOneShot(crouchSound, 0.25f);
            }
            //crouch end
            else if (!pc.isCrouching) {
                crouching = false;
            }

            // if player is crouching
            if (pc.isCrouching) {
                // A crouching player standing still keeps AniCrouch with the frame count left from
                // the previous state, and no footsteps run.
                Rend.material = AniCrouch;

                // and player is moving
                if (rb.velocity.magnitude > 0.1f) {
                    Ani.frameCount = 6;
                    Ani.framesPerSecond = 0;

                    if (!takingStep) {
                        AttemptFootstep(rb.velocity.magnitude);
                    }
                }             
            }
            // or if the player is moving
            else if (rb.velocity.magnitude > 0.1f) {
                Rend.material = AniWalk;
                Ani.frameCount = 6;
                Ani.framesPerSecond = 0;

                if (!takingStep) {
                    AttemptFootstep(rb.velocity.magnitude);
                }
            }
            //play idle animation
            else {
                //idle
                Rend.material = AniIdle;
                Ani.frameCount = 1;
                Ani.framesPerSecond = 0;
            }
        }

        //are we climbing a ledge without moving or moving forwards?
        if (pcLedge.GetInClimbMode() && inAir) {
            float distance = pcLedge.LedgeDistance();

            // The ledge distance picks a fixed climb pose. For example, 1.0 falls in the 0.8 to
            // 1.5 band and shows AniClimb3, while 3.0 or more switches to the walk sheet with
            // footsteps.
            if (distance < 0.55f) {
                //wiggle on the ledge
                Rend.material = AniClimb1;
                Ani.frameCount = 1;
                Ani.framesPerSecond = 0;
            }
            else if (distance < 0.8f) {
                //climb
                Rend.material = AniClimb2;
                Ani.frameCount = 1;
                Ani.framesPerSecond = 0;
            }
            else if (distance < 1.5f) {
                //climb
                Rend.material = AniClimb3;
                Ani.frameCount = 1;
                Ani.framesPerSecond = 0;
            }
            else if (distance < 2.25f) {
                //climb
                Rend.material = AniClimb4;
                Ani.frameCount = 1;
                Ani.framesPerSecond = 0;
            }
            else if (distance < 3.0f) {
                //climb
                Rend.material = AniClimb5;
                Ani.frameCount = 1;
                Ani.framesPerSecond = 0;
            }
            else {
                //climb
                Rend.material = AniWalk;
                Ani.frameCount = 6;
                Ani.framesPerSecond = 0;

                if (!takingStep) {
                    // Uses the full rigidbody speed, so a faster climb advances frames sooner,
                    // just as on the ground.
                    AttemptFootstep(rb.velocity.magnitude);
                }
            }

            if (!playClimbSound) {
                sound.PlayOneShot(climbSound, 1.0f);
                playClimbSound = true;
            }
        }
        else {
            // Re-arms the climb sound for the next time climb mode starts.
            playClimbSound = false;
        }
	}

    void PlayJump() {
        sound.PlayOneShot(jumpSound);
    }

    void PlayWallJump() {
        sound.PlayOneShot(wallJumpSound);
    }

    void AttemptFootstep(float stepSpeed) {
        // MoveTowards stops at zero, so a long frame just reaches zero instead of banking extra
        // time.
        stepTime = Mathf.MoveTowards(stepTime, 0.0f, stepSpeed * Time.deltaTime);

        if (stepTime <= 0.0f) {

            // Each expired countdown shows the next of the six frames. Stepping only on indices 2
            // and 5 gives two steps per cycle.
            Ani.incrementTiling();

            if (Ani.index == 2 || Ani.index == 5) {

                //DOBounce
                if (pc.canBob) {
                    if (crouching && pc.canCrouch) {

                        if (pc.groundCrouch) {
                            // The camera snaps to a base height and then jumps back to that same
                            // spot, giving one bounce. The negative power used with groundCrouch
                            // dips the camera down instead of up.
                            Camera.main.transform.localPosition = new Vector3(0.0f, -0.7f, 0.0f);
                            Camera.main.transform.DOLocalJump(Camera.main.transform.localPosition, -0.6f, 1, 1.0f, false);
                        }
                        else {
                            Camera.main.transform.localPosition = new Vector3(0.0f, 0.85f, 0.0f);
                            Camera.main.transform.DOLocalJump(Camera.main.transform.localPosition, 1.0f, 1, 1.0f, false);
                        }
                       
                    }
                    else if (sprinting) {
                        // Sprint bobs last 0.2 s, walk bobs 0.5 s and crouch bobs 1.0 s.
                        Camera.main.transform.localPosition = new Vector3(0.0f, 0.85f, 0.0f);
                        Camera.main.transform.DOLocalJump(Camera.main.transform.localPosition, 1.0f, 1, 0.2f, false);
                    }
                    else {
                        Camera.main.transform.localPosition = new Vector3(0.0f, 0.85f, 0.0f);
                        Camera.main.transform.DOLocalJump(Camera.main.transform.localPosition, 1.0f, 1, 0.5f, false);
                    }
                }

                //Play alternating step
                if (state == footState.right) {

                    if (nearDust) {
                        myFootParticles.GetComponent<ParticleSystem>().Play();
                    }

                    sound.PlayOneShot(footStepSounds[0]);
                    state = footState.left;
                }
                else if (state == footState.left) {

                    if (nearDust) {
                        myFootParticles.GetComponent<ParticleSystem>().Play();
                    }

                    sound.PlayOneShot(footStepSounds[1]);
                    state = footState.right;
                }
            }

            // The countdown resets even on frames without a step, so every frame waits a full
            // stepSpeedModifier.
            stepTime = stepSpeedModifier;
        }
    }
}
