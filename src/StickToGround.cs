using UnityEngine;

// Script for sticking platforms to the ground in car game

public class StickToGround : MonoBehaviour {

    public GameObject OriginObject;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        RaycastHit hit = new RaycastHit();

        // Casts down up to 1000 units from OriginObject. If nothing is hit, the position is left
        // unchanged.
        if (Physics.Raycast(OriginObject.transform.position, -Vector3.up, out hit, 1000))
        {
            // Sits 0.02 above the hit point so the surfaces do not z-fight.
            transform.position = new Vector3(transform.position.x, hit.point.y + 0.02f, transform.position.z);
        }
		
	}
}
