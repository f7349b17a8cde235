/*
 * Moves a CharacterController relative to the main camera's flattened facing. Update runs
 * JumpCheck, which builds VelY (positive means downward) from gravity and applies a jump press on
 * the following frame. FixedUpdate runs ApplyMovement, which eases Speed through SetSpeed and
 * hands the combined move to CharacterController.Move.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerController : MonoBehaviour
{
    public float Acceleration = 3f;
    public float Deceleration = 1.5f;
    public float SpeedMax = 6f;
    public float Gravity = 0.5f;
    public float JumpPower = 10f;

    private CharacterController comCharacterController;
    private bool Jump;

    private float TurnSpeed;
    private float VelY;
    private float Speed;
    private bool IsCrouching;

    private void Awake()
    {
        comCharacterController = GetComponent<CharacterController>();
    }

    // Use this for initialization
    private void Start()
    {
        Cursor.visible = false;
    }

    // Update is called once per frame
    private void Update()
    {
        JumpCheck();
    }

    private void FixedUpdate()
    {
        ApplyMovement();
    }

    void ApplyMovement()
    {
        var move = new Vector3();

        //Get the right and forward direction from camera
        Vector3 forward = Camera.main.transform.TransformDirection(Vector3.forward);
        forward.y = 0;
        forward = forward.normalized;
        // Forward turned 90 degrees clockwise about Y, e.g. forward (0,0,1) gives right (1,0,0).
        Vector3 right = new Vector3(forward.z, 0, -forward.x);
        
        //Setting the movement
        float horizontalSpeed = Input.GetAxis("Horizontal");
        float verticalSpeed = Input.GetAxis("Vertical");
        move = (horizontalSpeed * right + verticalSpeed * forward).normalized;

        SetSpeed();
        move *= Speed;
        // VelY is negated because positive VelY means falling; after a jump it is -JumpPower times
        // the fixed step, e.g. 10 × 0.02 = 0.2, so move.y becomes +0.2.
        move.y = -VelY;
        move.x += Speed / 100;
        move.z += Speed / 100;
        

        comCharacterController.Move(move);
        Debug.Log(move);
    }

    void JumpCheck()
    {
        //Gravity
        // A jump not yet applied by a physics step is kept.
        if (comCharacterController.isGrounded && VelY > 0)
            VelY = 0.1f;
        else if (!comCharacterController.isGrounded)
            VelY += Gravity * Time.deltaTime;

        //Jump
        if (!Jump)
            Jump = CrossPlatformInputManager.GetButtonDown("Jump");
        else if (Jump)
        {
            if (comCharacterController.isGrounded)
            {
                Debug.Log("Jump!");
                // The jump applies only if still grounded on the frame after the press; a press
                // made in the air is dropped.
                VelY = -JumpPower * Time.fixedDeltaTime;
            }
            Jump = false;
        }
    }

    //Changes speed based on if player is pressing a movement key
    void SetSpeed()
    {
        if (Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0)
        {
            if (Speed < SpeedMax || Speed > -SpeedMax)
            {
                // Each call closes Acceleration × deltaTime of the gap to SpeedMax, e.g. 3 × 0.02
                // = 6% per physics step; deceleration below closes 1.5 × 0.02 = 3% toward zero.
                Speed = Mathf.Lerp(Speed, SpeedMax, Acceleration * Time.deltaTime);
                Mathf.Clamp(Speed, -SpeedMax, SpeedMax);
            }

            
        }
        else if (Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0)
        {
            Speed = Mathf.Lerp(Speed, 0, Deceleration * Time.deltaTime);
        }
    }
}
