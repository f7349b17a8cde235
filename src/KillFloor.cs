using UnityEngine;

public class KillFloor : MonoBehaviour
{

    //The two types of deaths
    public enum Type { KillOnTouch, KillWhenLand };
    public Type type = Type.KillOnTouch;

    //Whether the player stood in the volume at the last check, so a landing kills once
    private bool landed;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    //When something enters the trigger, it checks what type it should be killing
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (type == Type.KillOnTouch)
            {
                //KILL
                GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<Spawning>().Respawn();
            }
            else if(type == Type.KillWhenLand)
            {
                // A new pass through the volume; OnTriggerStay kills once the player lands in it
                landed = false;
            }
        }

        // Other physics objects that fall in are destroyed.
        if (!other.CompareTag("Player") && other.GetComponent<Rigidbody>())
        {
            Destroy(other.gameObject);
        }
    }

    //KillWhenLand respawns the player once they are grounded inside the volume, not while passing through it in the air
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player") && type == Type.KillWhenLand)
        {
            bool grounded = other.GetComponent<FPSPlatformerController>().grounded;
            if (grounded && !landed)
            {
                GameObject.FindGameObjectWithTag("LevelScripts").GetComponent<Spawning>().Respawn();
            }
            landed = grounded;
        }
    }


}
