/*
 * Lets the player grab and climb ledges while the Climb button is held or the Climb axis is
 * negative and the controller has climbing enabled. Each physics step LedgeCheck probes for free
 * space above and ahead and a surface below it; within 0.5 units of that surface the body is held
 * still with gravity and movement off. Forward input pushes it upward at a speed that grows with
 * that distance. Losing the ledge or climb mode restores gravity and re-enables movement once
 * through moveToggled.
 */
using UnityEngine;

public class LedgeGrab : MonoBehaviour
{
    public float armReach = 2f;
    private bool inClimbMode = false;
    private FPSPlatformerController controller;
    private RaycastHit hit;
    private Rigidbody rb;
    public bool ledgeGrabbed;
    /// <summary>
    /// Holds the inspector value because LedgeCheck overwrites armReach on each call, e.g. 2
    /// becomes 1.5 while crouching.
    /// </summary>
    private float startingArmReach = 0;
    private bool moveToggled;

    private void Awake()
    {
        startingArmReach = armReach;
        controller = GetComponent<FPSPlatformerController>();
        rb = GetComponent<Rigidbody>();
    }
    // Update is called once per frame
    void Update ()
    {
		if (Input.GetButton("Climb") && controller.climbEnabled){
            inClimbMode = true;
        }
        else if (Input.GetAxis("Climb") < 0 && controller.climbEnabled)
        {
            inClimbMode = true;
        }
        else
        {
            inClimbMode = false;
        }
    }



    void FixedUpdate()
    {
        if (inClimbMode){
            if (LedgeCheck()){
          
                if (LedgeDistance() <= 0.5f)
                {
                    controller.gravityOn = false;
                    controller.canMove = false;
                    rb.velocity = Vector3.zero;
                    // Clearing this lets a release branch turn canMove back on exactly once;
                    // afterward canMove is left to other code.
                    moveToggled = false;
                    ledgeGrabbed = true;
                }
                else
                {
                    controller.gravityOn = true;
                    if (moveToggled == false)
                    {
                        moveToggled = true;
                        controller.canMove = true;
                    }
                }


                if (Input.GetAxis("Vertical") > 0.01f)
                {
                    // Pushing up works while hanging or while not falling faster than 5 units per
                    // second.
                    if (ledgeGrabbed || rb.velocity.y >= -5)
                    {
                        // Speed is distance to the power 1.75, clamped to at least 1: a distance
                        // of 2 gives about 3.36, a distance of 0.4 gives 0.2 raised to 1. World x
                        // speed is zeroed and z is kept.
                        float pushVelocity = Mathf.Pow(LedgeDistance(), 1.75f);
                        pushVelocity = Mathf.Clamp(pushVelocity, 1, 100);
                        rb.velocity = new Vector3(0, pushVelocity, rb.velocity.z);
                    }


                }

            }
            else
            {
                ledgeGrabbed = false;
                controller.gravityOn = true;
                if (moveToggled == false)
                {
                    moveToggled = true;
                    controller.canMove = true;
                }
            }
        }
        else
        {
            ledgeGrabbed = false;
            controller.gravityOn = true;
            if (moveToggled == false)
            {
                moveToggled = true;
                controller.canMove = true;
            }
    
        }
    }

    bool LedgeCheck()
    {
        if (controller.isCrouching == true)
        {
            armReach = startingArmReach * 0.75f;
        }
        else
        {
            armReach = startingArmReach;
        }
        Ray forwardRay = new Ray(transform.position + new Vector3(0, armReach, 0), transform.forward);
        Ray upRay = new Ray(transform.position, transform.up);


        float forwardRayLength = 1;
        float downRayLength = 1.4f + armReach;


        // A ledge needs nothing within 1 unit ahead at arm height and nothing overhead within arm
        // reach.
        if(!Physics.Raycast(forwardRay, forwardRayLength) && !Physics.Raycast(upRay, armReach))
        {
            // Starts 1 unit ahead at arm height and reaches 1.4 + armReach down, about 1.4 units
            // below the body's origin.
            Ray downRay = new Ray(transform.position + new Vector3(0, armReach, 0) + (transform.forward * forwardRayLength), -transform.up);
            

            if (Physics.Raycast(downRay, out hit, downRayLength))
            {
  
                //Check if object has rigidbody
                if(hit.collider.GetComponent<Rigidbody>() == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public bool GetInClimbMode()
    {
        return inClimbMode;
    }


    /// <summary>
    /// Repeats the down ray without the clearance checks and uses the armReach left by the last
    /// LedgeCheck; it returns 0 for no hit or a rigidbody hit, and FixedUpdate calls it only after
    /// LedgeCheck succeeded.
    /// </summary>
    public float LedgeDistance()
    {
        float forwardRayLength = 1;
        float downRayLength = 1.4f + armReach;
        Ray downRay = new Ray(transform.position + new Vector3(0, armReach, 0) + (transform.forward * forwardRayLength), -transform.up);


        if (Physics.Raycast(downRay, out hit, downRayLength))
        {
            if(hit.collider.GetComponent<Rigidbody>() == null)
            {
                return hit.distance;
            } 
            else
            {
                return 0;
            }


        }
        else
        {
            return 0;
        }

    }
}
