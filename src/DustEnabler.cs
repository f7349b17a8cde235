/*
 * A trigger volume that starts the player's head dust while the player is inside it and stops it
 * on exit. It also sets PlayerAnimator.nearDust, which gates the foot, landing and ledge dust
 * bursts.
 */
using UnityEngine;

public class DustEnabler : MonoBehaviour {

    void Awake() {
        // The object is found by its exact name, so the scene's dust starts stopped.
        GameObject.Find("DustParticles").GetComponent<ParticleSystem>().Stop();
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            GameObject.FindWithTag("Player").GetComponentInChildren<PlayerAnimator>().headDustParticles.GetComponent<ParticleSystem>().Play();
            GameObject.FindWithTag("Player").GetComponentInChildren<PlayerAnimator>().nearDust = true;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.CompareTag("Player")) {
            GameObject.FindWithTag("Player").GetComponentInChildren<PlayerAnimator>().headDustParticles.GetComponent<ParticleSystem>().Stop();
            GameObject.FindWithTag("Player").GetComponentInChildren<PlayerAnimator>().nearDust = false;
        }
    }
}
