using UnityEngine;

public class WallJump : MonoBehaviour {

    //Available details
    public float wallJumpVelocity = 5f;
    public int maxWallJumps = 1;

    //Determining amount of wall jumps you can do, before landing
    private int wallJumpCounter = 0;


    private FPSPlatformerController controller;
    private Rigidbody rb;


    //New event feature to extend wall jump
    public delegate void WallJumpEvent();
    public event WallJumpEvent OnWallJump;

	// Use this for initialization
	void Awake ()
    {
        controller = GetComponent<FPSPlatformerController>();
        rb = GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void Update ()
    {
	    //A check that resets the wall jump counter if grounded
        if (controller.grounded)
        {
            wallJumpCounter = 0;
        }

        //Wall jumping when jump is pressed in the air, up to maxWallJumps times before landing
        if (Input.GetButtonDown("Jump") && !controller.grounded && wallJumpCounter < maxWallJumps)
        {
            AttemptWallJump();
        }

    }

    //Once a wall has been determined checked, here is where the wall jump is determined and impulse created
    private void AttemptWallJump()
    {
        bool detectedWall = false;
        Vector3 normal = Vector3.zero;
        // Eight rays around the feet at 45 degree steps, each 1 unit long. The diagonals are not
        // normalised.
        Ray[] rayArray = new Ray[8];

        rayArray[0] = new Ray(controller.feet.transform.position, transform.right);
        rayArray[1] = new Ray(controller.feet.transform.position, transform.right + transform.forward);
        rayArray[2] = new Ray(controller.feet.transform.position, transform.forward);
        rayArray[3] = new Ray(controller.feet.transform.position, transform.forward - transform.right);

        rayArray[4] = new Ray(controller.feet.transform.position, -transform.right);
        rayArray[5] = new Ray(controller.feet.transform.position, -transform.right - transform.forward);
        rayArray[6] = new Ray(controller.feet.transform.position, -transform.forward);
        rayArray[7] = new Ray(controller.feet.transform.position, transform.right - transform.forward);


        for (int i = 0; i < rayArray.Length; i++)
        {
            
            if (Physics.Raycast(rayArray[i], 1))
            {
                // Fires once for every ray that hits, so a single wall jump can raise this event
                // several times.
                if (OnWallJump != null) OnWallJump();
                detectedWall = true;

                if (i == 0 || i == 4)
                {
                    // For side hits the sum is pulled forward, so after flipping below, a side
                    // wall jump also pushes the player back.
                    normal += rayArray[i].direction - (controller.feet.transform.forward * 2);
                }
                else
                {
                    normal += rayArray[i].direction;
                }


            }
        }

        if (detectedWall)
        {
            wallJumpCounter++;
            normal.Normalize();
            // The summed ray directions point toward the walls. Negating the sum pushes away from
            // them at wallJumpVelocity.
            normal *= -wallJumpVelocity;
            // Vertical speed comes from the normal jump formula. If the player is crouched with a
            // crouch jump ready, this also makes them stand.
            rb.velocity = new Vector3(normal.x, controller.CalculateJumpVerticalSpeed(), normal.z);
            Debug.Log(normal);

        }

    }

}
