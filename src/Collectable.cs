using UnityEngine;

public class Collectable : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Any player contact removes the collectable at once.
            Destroy(gameObject);
        }
    }

}
