/*
 * Each frame, sets texture tiling to local X and Z scale: a plane scaled 4 by 2 tiles 4×2.
 */
using UnityEngine;

public class TiledPlane : MonoBehaviour
{
	Renderer r;

	// Use this for initialization
	void Awake ()
	{
		r = GetComponent<Renderer> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		r.material.mainTextureScale = new Vector2 (transform.localScale.x, transform.localScale.z);
	}
}
