/*
 * Turns this object every frame to face the main camera. With yIsZero set it turns only around the
 * vertical axis; otherwise it copies the camera's orientation. Awake mirrors the X scale once.
 */
using UnityEngine;
 
public class CameraFacingBillboard : MonoBehaviour
{
    public bool yIsZero = false;

    void Awake() {
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);         
    }

    void Update()
    {
        if (yIsZero) {
            Vector3 dir = Camera.main.transform.position - transform.position;
            dir.x = dir.z = 0.0f;
            transform.LookAt(Camera.main.transform.position - dir);
        }
        else {
            transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
        }
    }
}
