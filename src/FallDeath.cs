/*
 * Respawns the player after a long fall. While the parent controller is airborne and not on a
 * ledge, it records this object's position once; on the first frame back on the ground or a ledge
 * it compares only heights. A difference over 10 units calls Respawn on the Spawning component of
 * the LevelScripts-tagged object, and the record is then cleared for the next fall.
 */
using UnityEngine;

public class FallDeath : MonoBehaviour {

    private FPSPlatformerController pc;
    private LedgeGrab pcLedge;
    private Rigidbody rb;
    private bool setStartingPoint;
    private Vector3 startingPoint;

    private void Awake()
    {
        pc = GetComponentInParent<FPSPlatformerController>();
        rb = GetComponentInParent<Rigidbody>();
        pcLedge = GetComponentInParent<LedgeGrab>();
    }

    // Use this for initialization
    void Start ()
    {
        // The Start value is overwritten when the first fall begins.
        startingPoint = gameObject.transform.position;
    }

    // Update is called once per frame
    void Update ()
    {
        if (pc.grounded == false && pcLedge.ledgeGrabbed == false)
        {
            if (setStartingPoint == false)
            {
                startingPoint = gameObject.transform.position;
                setStartingPoint = true;
            }
            
        }
        else
        {
            if (setStartingPoint == true)
            {
                //This checker is for if the distance the player traveled was higher then expected, and respawns the player

                Vector3 currentPositionOnlyY = new Vector3(0, gameObject.transform.position.y, 0);
                Vector3 startingPositionOnlyY = new Vector3(0, startingPoint.y, 0);

                // The height difference is absolute, so rising over 10 units while airborne also
                // triggers it.
                if (Vector3.Distance(currentPositionOnlyY, startingPositionOnlyY) > 10)
                {
                    Debug.Log("DEAD with distance of " + Vector3.Distance(currentPositionOnlyY, startingPositionOnlyY));
                    GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<Spawning>().Respawn();
                }

                setStartingPoint = false;
            }
            
        }
	}
}
