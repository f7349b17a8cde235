using UnityEngine;

//  A simple smooth mouse look script.
//  It contains two axis of rotation
//  and limits to their range.  Good for
//  FPS cameras.

[AddComponentMenu("Camera/Simple Smooth Mouse Look ")]
public class SimpleSmoothMouseLook : MonoBehaviour
{

    /// <summary>
    /// Accumulated yaw (x) and pitch (y) in degrees since start.
    /// </summary>
    private Vector2 _mouseAbsolute;
    private Vector2 _smoothMouse;
    public Vector2 clampInDegrees = new Vector2(360, 180);
    public Vector2 sensitivity = new Vector2(2, 2);
    public Vector2 smoothing = new Vector2(3, 3);

    public bool lockCursor;

    public bool mouseControlled;

    public Vector2 controlDirection;

    public Vector2 targetDirection;
    public Vector2 targetCharacterDirection;

    public float turnSpeed;

    public GameObject characterBody;


    void Start()
    {

        // Set target direction to the camera's initial orientation.
        targetDirection = transform.localRotation.eulerAngles;

        // Set target direction for the character body to its inital state.
        if (characterBody)
            targetCharacterDirection = characterBody.transform.localRotation.eulerAngles;

    }


    void Update()
    {

        // While lockCursor is set, set every frame so the cursor stays locked after focus changes.
        if (lockCursor)
            Cursor.lockState = CursorLockMode.Locked;

        // Allow the script to clamp based on a desired target value.
        var targetOrientation = Quaternion.Euler(targetDirection);
        var targetCharacterOrientation = Quaternion.Euler(targetCharacterDirection);




        // Keyboard or Mouse Control
        if (mouseControlled)
        {
            // Get raw mouse input for a cleaner reading on more sensitive mice.
            var mouseDelta = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));


            // Scale input against the sensitivity setting and multiply that against the smoothing value.
            mouseDelta = Vector2.Scale(mouseDelta, new Vector2(sensitivity.x * smoothing.x, sensitivity.y * smoothing.y));

            // Interpolate mouse movement over time to apply smoothing delta.
            _smoothMouse.x = Mathf.Lerp(_smoothMouse.x, mouseDelta.x, 1f / smoothing.x);
            _smoothMouse.y = Mathf.Lerp(_smoothMouse.y, mouseDelta.y, 1f / smoothing.y);

            // Find the absolute mouse movement value from point zero.
            _mouseAbsolute += _smoothMouse;

            // Clamp and apply the local x value first, so as not to be affected by world transforms.
            if (clampInDegrees.x < 360)
                _mouseAbsolute.x = Mathf.Clamp(_mouseAbsolute.x, -clampInDegrees.x * 0.5f, clampInDegrees.x * 0.5f);

            // Then clamp the y value before it is applied.
            if (clampInDegrees.y < 360)
                _mouseAbsolute.y = Mathf.Clamp(_mouseAbsolute.y, -clampInDegrees.y * 0.5f, clampInDegrees.y * 0.5f);

            var xRotation = Quaternion.AngleAxis(-_mouseAbsolute.y, targetOrientation * Vector3.right);

            transform.localRotation = xRotation;

            transform.localRotation *= targetOrientation;
        }

        // When mouse not controlled, reset
        else
        {
            // Turns back toward identity by at most 1° per frame, so the speed depends on frame
            // rate.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.identity, 1);
        }



        // If there's a character body that acts as a parent to the camera
        if (characterBody)
        {
            // Yaw goes on the body and pitch on the camera, so moving forward stays level.
            var yRotation = Quaternion.AngleAxis(_mouseAbsolute.x, characterBody.transform.up);
            characterBody.transform.localRotation = yRotation;
            characterBody.transform.localRotation *= targetCharacterOrientation;
        }

        else
        {

            // Old formula
            var yRotation = Quaternion.AngleAxis(_mouseAbsolute.x, transform.InverseTransformDirection(Vector3.up));
            transform.localRotation *= yRotation;
        }



    }

  




}
