using UnityEngine;

public class FlipX : MonoBehaviour
{
    private void Awake()
    {
        // Mirrors the object on X once when it wakes. Running this again would flip it back.
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
