// A texture is tiled through the material, and its offset and tiling are adjusted
// to achieve a simple texture animation

using UnityEngine;
using System.Collections;

/// <summary>
/// Animates the Tiled Texture attached to this gameObject.
/// </summary>
class AnimateTiledTexture : MonoBehaviour {

    //whether the animation should play on a loop or not
    public bool loop;

    /// <summary>
    /// The current animation frame.
    /// </summary>
    public int index;

    //number of frames that this texture is divided into (amount in x and y axis)
    public int frameCount = 2;
    //framerate
    public float framesPerSecond = 10.0f;

    /// <summary>
    /// Called before the first frame update.
    /// </summary>
    void Start() {
        //if the animation should be looped, start up the loop.
        if (loop) StartCoroutine(updateTiling());
    }

    /// <summary>
    /// Animation loop, calls incrementTiling at the set framerate.
    /// </summary>
    /// <returns>The animation loop.</returns>
    IEnumerator updateTiling() {
        // The loop runs until the coroutine is stopped or its GameObject is deactivated or
        // destroyed. framesPerSecond is reread on each pass, so changing it alters the speed of a
        // loop that is already running.
        while (true) {
            //call the method that animates the texture.
            incrementTiling();
            yield return new WaitForSeconds(1.0f / framesPerSecond);
        }

    }

    /// <summary>
    /// Animates the Tiled Texture attached to this gameObject.
    /// </summary>
    public void incrementTiling() {
        //number of frames in each axis (x and y)
        Vector2 size = new Vector2(1.0f / frameCount, 1.0f);
        //set the tiling value in code.
        GetComponent <Renderer>().sharedMaterial.SetTextureScale("_MainTex", size);

        // The index advances before the offset is computed, so a fresh index of 0 shows frame 1
        // first, and with frameCount 1 the index always wraps back to 0. After the wrap the index
        // is below frameCount, so the integer division index / frameCount is always 0 and the
        // offset is (index/frameCount, 0). For example, frameCount 6 and index 2 give a scale of
        // 1/6 and an offset of 0.333, the third column. Because sharedMaterial is edited, every
        // renderer using that material changes too.
        index++;

        //increment the current frame index.
        if (index >= frameCount) index = 0;

        //convert the 1D index into a 2d index.
        Vector2 offset = new Vector2((float)index / frameCount - index / frameCount, index / frameCount);
        //set the tiling offset in code.
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);
    }

    /// <summary>
    /// Animates a single cycle of the texture at a specific speed. Similar to incrementTiling, except uses a coroutine.
    /// </summary>
    /// <param name="framerate">Speed at which the texture should animate. (Frames per second)</param>
    public IEnumerator animateSingle(float framerate) {

        // This overwrites the shared framesPerSecond field, so a running loop picks up the new
        // rate as well.
        framesPerSecond = framerate;

        // Runs frameCount increments, one full cycle that ends on the index it started from.
        for (int i = 0; i < frameCount; i++) {

            incrementTiling();
            yield return new WaitForSeconds(1.0f / framesPerSecond);
        }

    }
}
