using UnityEngine;

public class KillFloor : MonoBehaviour
{

    //The two types of deaths
    public enum Type { KillOnTouch, KillWhenLand };
    public Type type = Type.KillOnTouch;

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
                
            }
        }

        // Other physics objects that fall in are destroyed.
        if (!other.CompareTag("Player") && other.GetComponent<Rigidbody>())
        {
            Destroy(other.gameObject);
        }
    }


}
