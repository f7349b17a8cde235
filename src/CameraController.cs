using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour
{
    public bool mouseControlled = true;
    public Vector2 mouseSensitivity;
    public float followSpeed; //The speed at which the camera will recenter
    public Vector2 YClamp; //The minimum (x) and maximum (y) values for the angle (In degrees)
    public GameObject parentBody; //The object that should rotate with the camera on the X axis
    public bool useJoystick;
    /// <summary>
    /// The slice of targetRotation that is applied this step. x turns the body (yaw) and y tilts
    /// the camera (pitch).
    /// </summary>
    private Vector3 rotationChange;
    /// <summary>
    /// Rotation still left to apply, stored as (yaw, pitch). It shrinks each step by a fraction of
    /// followSpeed.
    /// </summary>
    public Vector3 targetRotation; //Where the script should be rotating towards
    public Vector3 lookAngle;

    private float JoystickSpeed = 30f;

    private void Awake()
    {
        targetRotation = new Vector3(0, 0, 0);
    }

    // Update is called once per frame
    void FixedUpdate ()
    {
        Cursor.lockState = CursorLockMode.Locked;

	    //If the camera is mouse controlled, rotate target based on mouse input
        if (mouseControlled)
        {
            if (useJoystick == false)
            {
                Vector3 mouseToAdd = new Vector3(Input.GetAxisRaw("Mouse X") * mouseSensitivity.x, Input.GetAxisRaw("Mouse Y") * mouseSensitivity.y, 0);
                targetRotation += mouseToAdd;
            }
            else
            {
                Vector3 mouseToAdd = new Vector3(Input.GetAxis("Joystick X") * JoystickSpeed, Input.GetAxis("Joystick Y") * JoystickSpeed, 0);
                targetRotation += mouseToAdd;
            }
            

            // The last device moved picks the mode. Mouse movement wins, and the joystick mode
            // stays until the mouse moves again.
            if (Input.GetAxisRaw("Mouse X") != 0)
            {
                useJoystick = false;
            }
            else if (Input.GetAxis("Joystick X") != 0)
            {
                useJoystick = true;
            }

        }

        //Determine how much the camera should be moving by taking the distance the target should move and times it by the speed
        rotationChange = Vector3.Lerp(Vector3.zero, targetRotation, followSpeed);
        //Remove the amount it should be moving by from where the target is to move
        targetRotation -= rotationChange;

        //Rotate the camera X axis
        transform.localEulerAngles -= new Vector3(rotationChange.y, 0, 0);

        //Clamp the Y axis so you can't look up too far
        float xAxis = transform.localEulerAngles.x;
        // Euler x comes back as 0..360. Below 180 the camera is looking down, limited to YClamp.y.
        // Above 180 it is looking up, limited to 360 - YClamp.x. For example, YClamp.x = 80 allows
        // 280..360.
        if (xAxis < 180)
        {
            xAxis = Mathf.Clamp(xAxis, 0, YClamp.y);
        }
        if (xAxis > 180)
        {
            xAxis = Mathf.Clamp(xAxis, 360 - YClamp.x, 360);
        }
        // Writing y and z as zero keeps this object pitching only. Yaw is carried by parentBody.
        transform.localEulerAngles = new Vector3(xAxis, 0, 0);

        //Move the parent body's Y axis
        parentBody.transform.eulerAngles += new Vector3(0, rotationChange.x, 0);
	}

    //Points the camera in the direction of the target
    public void LookAtTargetPosition(Vector3 target)
    {
        //Determine exactly where the target should look
        lookAngle = (Quaternion.LookRotation(target - transform.position)).eulerAngles;

        //Set the Target Rotation to the change required in the Y plane of the body and X of this camera
        targetRotation = new Vector3(-Mathf.DeltaAngle(lookAngle.y, parentBody.transform.eulerAngles.y), -Mathf.DeltaAngle(transform.localEulerAngles.x, lookAngle.x), 0);

        // Turns off input so the camera is not pulled away from the target. StopLooking turns it
        // back on.
        mouseControlled = false;
    }

    //Resume mouse controlled camera if applicable
    public void StopLooking()
    {
        mouseControlled = true;
    }

    //Change the sensitivity of the Mouse from MenuController
    public void ChangeMouseSensitivity()
    {
        // Both axes take the same slider value, so there is no separate X and Y sensitivity.
        mouseSensitivity = new Vector2(GameObject.Find("MouseSlider").GetComponent<Slider>().value, GameObject.Find("MouseSlider").GetComponent<Slider>().value);
    }

    //Change the sensitivity of the Joystick from MenuController
    public void ChangeJoystickSensitivity()
    {
        JoystickSpeed = (GameObject.Find("JoystickSlider").GetComponent<Slider>().value);
    }
}
