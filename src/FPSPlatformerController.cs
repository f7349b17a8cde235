/*
 * Drives a rigidbody first-person player with its own gravity, speed caps, friction, jumping and
 * crouching. Update reads the jump, sprint and crouch buttons. FixedUpdate refreshes grounded from
 * an overlap sphere at the feet object, adds a capped velocity change and damps horizontal speed.
 * Crouching tweens the capsule collider plus either the main camera (on the ground) or the feet
 * object (in the air), standing reverses it, and timed Invoke calls re-enable crouching, canBob
 * and crouch jumping afterward. LedgeGrab reads and writes canMove, gravityOn and isCrouching,
 * while WallJump calls CalculateJumpVerticalSpeed, which can itself start standing up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[RequireComponent (typeof (Rigidbody))]
[RequireComponent (typeof (Collider))]

public class FPSPlatformerController : MonoBehaviour
{
    //Body parts
    public GameObject feet;

    //Player Settings
    public bool canMove = true;
    public bool canJump = true;
    public bool movementEnabled = true;
    public bool climbEnabled = true;
    public bool crouchJumpEnabled = true;
    /// <summary>
    /// The airborne force and the jump-speed formula both use this, so the jump apex stays near
    /// jumpHeight whatever value is set here.
    /// </summary>
    public float gravity = 10f;
    public bool gravityOn = true;
    public float crouchAcceleration = 1f;
    public float walkAcceleration = 2f;
    public float sprintAcceleration = 2f;
    public float airAcceleration = 0.1f;

    public float friction = 0.5f;
    public float crouchFriction = 0.05f;
    public float drag = 0.1f;

    public float maxCrouchVelocity = 2.5f;
    public float maxWalkVelocity = 5f;
    public float maxSprintVelocity = 10f;

    public float jumpHeight = 2.5f;
    public float jumpHeightCrouch = 6.5f;

    public bool canCrouch = true;
    private bool ableToJump = true;
    private bool canCrouchJump = false;

    //Other variables
    public bool grounded;
    public bool isCrouching;
    public bool groundCrouch;
    /// <summary>
    /// jumpGraceRemaining is refilled to this each grounded physics step and counts down in the
    /// air, so a jump still works briefly after leaving an edge; JumpTimer also waits this long.
    /// </summary>
    public float jumpGracePeriod;
    public float jumpGraceRemaining;
    private Rigidbody rb;
    private Vector3 velocity;
    private Vector3 velocityChange;
    private float maxVelocity;
    public bool isSprinting;
    public bool jumped;
    public bool canBob;


    //Event definitions
    public delegate void Jump();
    public event Jump OnJump;


    private void Awake()
    {
        //Getting the player's rigidbody
        rb = GetComponent<Rigidbody>();
        // Rotation is frozen so contact forces can't tip the body, and built-in gravity is off
        // because FixedUpdate applies its own gravity only while airborne.
        rb.freezeRotation = true;
        rb.useGravity = false;

        //Setting head bob to true
        canBob = true;
    }


    // Update is called once per frame
    void Update ()
    {
        //Detecting jump so that the player may jump
        if (Input.GetButtonDown("Jump") && canMove && canJump && movementEnabled && jumpGraceRemaining > 0 && ableToJump && !jumped)
        {

            // A crouching player may jump only if nothing lies within 3 units above the feet
            // object, so the jump can't drive the body into a low ceiling.
            if (isCrouching == true)
            {
                Ray standCheckRaycast = new Ray(feet.transform.position, transform.up);

                if (!Physics.Raycast(standCheckRaycast, 3f))
                {
                    if (OnJump != null) OnJump();
                    // JumpTimer raises jumped for jumpGracePeriod seconds, which stops a second
                    // jump while the grace window is still open after takeoff.
                    StartCoroutine("JumpTimer");
                    // Horizontal parts come from the velocity cached in the last FixedUpdate; for
                    // a crouch jump that is ready, CalculateJumpVerticalSpeed also starts standing
                    // up.
                    rb.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
                }
            }
            else
            {
                if (OnJump != null) OnJump();
                StartCoroutine("JumpTimer");
                rb.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
            }

        }



        //Detecting is sprinting
        if (Input.GetButton("Sprint"))
        {
            // The flag is only raised here; it stays on after the button is released until
            // FixedUpdate sees no forward input.
            isSprinting = true;
        }

        DetectCrouch();
		
	}

    void FixedUpdate()
    {
        // Grounded is refreshed first so the acceleration branch below uses this step's state.
        GroundedCheck();

        velocityChange = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        // Diagonal and partial input get unit length, e.g. (1,0,1) becomes about (0.71,0,0.71) and
        // (0.3,0,0) becomes (1,0,0).
        velocityChange = velocityChange.normalized;

        if (Input.GetAxis("Vertical") <= 0)
        {
            isSprinting = false;
        }

        if (grounded)
        {
            if (isCrouching)
            {
                velocityChange *= crouchAcceleration;
                maxVelocity = maxCrouchVelocity;
            }
            else if (isSprinting)
            {
                // Only the forward component gets sprint acceleration; strafing keeps walk
                // acceleration.
                if (velocityChange.z > 0)
                {
                    velocityChange = new Vector3(velocityChange.x * walkAcceleration, velocityChange.y * walkAcceleration, velocityChange.z * sprintAcceleration);
                }
                maxVelocity = maxSprintVelocity;
            }
            else
            {
                velocityChange *= walkAcceleration;
                maxVelocity = maxWalkVelocity;
            }

        }
        else
        {
            // maxVelocity is not updated in the air, so the last grounded cap (crouch, walk or
            // sprint) still limits air control.
            velocityChange *= airAcceleration;
        }

        velocityChange = transform.TransformDirection(velocityChange);
        velocity = rb.velocity;
        Vector3 horizontalVelocity = new Vector3(velocity.x, 0, velocity.z);

        // Below the cap the change is trimmed so the result is at most maxVelocity: speed 4, cap 5
        // and a forward change of 2 give 6, clamped to 5, so only 1 is added. Above the cap no
        // input is added and resistance alone slows the body.
        if (horizontalVelocity.magnitude <= maxVelocity)
        {
            Vector3 newVelocity = (horizontalVelocity + velocityChange);
            newVelocity = Vector3.ClampMagnitude(newVelocity, maxVelocity);
            velocityChange = newVelocity - horizontalVelocity;

        }
        else
        {
            velocityChange = new Vector3(0, 0, 0);
        }
        
        if (canMove && movementEnabled)
        {
            // VelocityChange mode ignores mass, so the value computed above is the exact change in
            // speed.
            rb.AddForce(velocityChange, ForceMode.VelocityChange);
        }

        // Resistance runs even when movement is disabled, so a frozen player still slows down.
        ApplyResistence();

        //Increasing the graivity of the player character
        if (!grounded && gravityOn)
        {
            // Scaling by mass makes the downward acceleration equal gravity for any rigidbody
            // mass.
            rb.AddForce(new Vector3(0, -gravity * GetComponent<Rigidbody>().mass, 0));
        }
    }

    void ApplyResistence()
    {
        //Applys resistence to the player when not grounded (this is air resistence) otherwise from the player's ground friction
        if (grounded)
        {
            if (!isCrouching)
            {
                // Lerp toward zero removes the given fraction of horizontal speed each step:
                // friction 0.5 halves it, while crouchFriction 0.05 removes only 5%, so a crouch
                // on the ground slides. Vertical speed is kept.
                Vector3 vel = Vector3.Lerp(rb.velocity, Vector3.zero, friction);
                rb.velocity = new Vector3(vel.x, rb.velocity.y, vel.z);
            }
            else
            {
                Vector3 vel = Vector3.Lerp(rb.velocity, Vector3.zero, crouchFriction);
                rb.velocity = new Vector3(vel.x, rb.velocity.y, vel.z);
            }
        }
        else
        {
            Vector3 vel = Vector3.Lerp(rb.velocity, Vector3.zero, drag);
            rb.velocity = new Vector3(vel.x, rb.velocity.y, vel.z);
        }
    }


    void DetectCrouch()
    {
        //Checking if player presses crouch down
        if (Input.GetButtonDown("Crouch") && isCrouching == false && canMove && canCrouch && movementEnabled)
        {
            BeginCrouch();
        }
        else if (!Input.GetButton("Crouch") && isCrouching == true)
        {

            // While the button is up and something is within 3 units overhead, the player stays
            // crouched, and this check repeats every frame until the space clears.
            Ray standCheckRaycast = new Ray(feet.transform.position, transform.up);

            if (Physics.Raycast(standCheckRaycast, 3f))
            {
                return;
            }

            BeginStand();
            
        }
    }

    void BeginCrouch()
    {

        //Getting the capsule collider to modify it
        CapsuleCollider cap = GetComponent<CapsuleCollider>();
        isCrouching = true;

        //Making sure the camera stops DOTweening
        Camera.main.transform.DOComplete();


        //Determining whether or not the cahracter is crouching in the air
        if (grounded && !GetComponent<LedgeGrab>().GetInClimbMode())
        {
            // groundCrouch is fixed at crouch start; BeginStand uses it to pick which tween to
            // undo, so it must not change until standing.
            groundCrouch = true;
        }
        else
        {
            groundCrouch = false;
        }


        //Changing collider and children empty values based on if the player is crouching on the ground or if they are crouching in the air
        if (groundCrouch)
        {
            // ---- Changing the heights of the collider
            float setHeight = 1.7f;

            // EnableCrouchJump fires when these 0.2 s tweens end and only arms the crouch jump if
            // the player is still crouching then.
            DOTween.To(() => cap.height, x => cap.height = x, setHeight, 0.2f);
            DOTween.To(() => cap.center, x => cap.center = x, new Vector3(0, -1.15f, 0), 0.2f);
            Invoke("EnableCrouchJump", 0.2f);
            // canBob stays false while the camera moves and the sequence's ResetBob callback
            // restores it at the end.
            canBob = false;

            var seq = DOTween.Sequence();
            seq.Prepend(Camera.main.transform.DOLocalMove(new Vector3(0, -0.7f, 0), 0.2f));
            seq.AppendCallback(ResetBob);

        }
        else
        {
            //Changing the collider
            float setHeight = 1.5f;
            DOTween.To(() => cap.height, x => cap.height = x, setHeight, 0.2f);
            DOTween.To(() => cap.center, x => cap.center = x, new Vector3(0, 0.25f, 0), 0.2f);

            //Changing the floater to the crouch height
            feet.transform.DOLocalMove(new Vector3(0, -0.48f, 0), 0.2f);
            Invoke("EnableCrouchJump", 0.2f);
        }
    }

    void BeginStand()
    {

        //Getting the cupsule collider to alter, preparing to change the height and center position of it
        CapsuleCollider cap = GetComponent<CapsuleCollider>();
        // Crouching is blocked for the 0.35 s stand tween, after which ResetCrouch lifts the
        // block.
        canCrouch = false;
        canBob = false;

        //Stopping DOTweens on camera
        Camera.main.transform.DOComplete();

        if (groundCrouch)
        {

            DOTween.To(() => cap.height, x => cap.height = x, 3, 0.35f);
            DOTween.To(() => cap.center, x => cap.center = x, new Vector3(0, -0.5f, 0), 0.35f);
            var seq = DOTween.Sequence();
            seq.Prepend(Camera.main.transform.DOLocalMove(new Vector3(0, 0.85f, 0), 0.35f));
            seq.AppendCallback(ResetBob);

        }
        else
        {
            DOTween.To(() => cap.height, x => cap.height = x, 3, 0.35f);
            DOTween.To(() => cap.center, x => cap.center = x, new Vector3(0, -0.5f, 0), 0.35f); 
            feet.transform.DOLocalMove(new Vector3(0, -1.98f, 0), 0.35f);
        }

        isCrouching = false;
        // Disarming here means the next crouch must wait its full 0.2 s again before a crouch
        // jump.
        canCrouchJump = false;
        Invoke("ResetCrouch", 0.35f);
        // ResetBob is invoked in both branches; on the ground the camera sequence also calls it
        // when it ends.
        Invoke("ResetBob", 0.35f);
    }

    private void ResetBob()
    {
        canBob = true;
    }

    private void ResetCrouch()
    {
        canCrouch = true;
    }


    private void EnableCrouchJump()
    {

        // A stand that happened within the 0.2 s window leaves the crouch jump disarmed.
        if (isCrouching)
        {
            canCrouchJump = true;
        }
    }


    //Has a foot on the ground check
    private void GroundedCheck()
    {
        Collider[] intersectingStuff = Physics.OverlapSphere(feet.transform.position, 0.1f);

        // One overlapping collider is not enough; two or more are needed to count as grounded.
        if(intersectingStuff.Length > 1)
        {
            grounded = true;
            jumpGraceRemaining = jumpGracePeriod;
        }
        else
        {
            // MoveTowards stops at 0, so the grace time never goes negative.
            jumpGraceRemaining = Mathf.MoveTowards(jumpGraceRemaining, 0, Time.deltaTime);
            grounded = false;
        }
    }
    

    //Determines how fast you must go to make the jump
    public float CalculateJumpVerticalSpeed()
    {

        if (isCrouching == false)
        {
            return Mathf.Sqrt(2 * jumpHeight * gravity);
        }
        else if (isCrouching == true && canCrouchJump && crouchJumpEnabled)
        {
            // Standing starts as a side effect of asking for the speed, so callers such as
            // WallJump also end a crouch. With jumpHeightCrouch 6.5 and gravity 10 the speed is
            // sqrt(130) ≈ 11.4, against sqrt(50) ≈ 7.07 for a normal jump.
            BeginStand();
            return Mathf.Sqrt(2 * jumpHeightCrouch * gravity);
        }
        else
        {
            // Crouching without an armed crouch jump gives the normal jump speed and stays
            // crouched.
            return Mathf.Sqrt(2 * jumpHeight * gravity);
        }
    }

    //Allows the player to wait before jumping again
    IEnumerator JumpTimer()
    {
        jumped = true;
        yield return new WaitForSeconds(jumpGracePeriod);
        jumped = false;
    }

    public bool GetGrounded()
    {
        return grounded;
    }
}
