/*
 * Shows frames per second, measured over windows of frequency seconds. Start uses a tk2dTextMesh
 * on the same object when one exists and the object's GUIText otherwise. Both loops compute the
 * same figure and store it in FramesPerSec.
 */
using UnityEngine;
using System.Collections;

public class FPSCounter : MonoBehaviour
{
    tk2dTextMesh mUIText;
	// Update is called once per frame
	public float frequency = 0.5f;

	/// <summary>
	/// The last measured rate, rounded to a whole number.
	/// </summary>
	public int FramesPerSec {
		get;
		protected set;
	}

    void Start()
    {
        mUIText = GetComponent<tk2dTextMesh>();

        if (mUIText)
        {
            StartCoroutine(FPS2DToolkit());
        }
        else
        {
            StartCoroutine(FPS());
        }
    }


	IEnumerator FPS() {
		for(;;){
			// Capture frame-per-second
			int lastFrameCount = Time.frameCount;
			// The span is measured in real time, so the rate stays correct even though
			// WaitForSeconds follows scaled time.
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			// Example: 30 frames over 0.5 seconds gives 60.
			int frameCount = Time.frameCount - lastFrameCount;

			// Display it
			FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
			gameObject.guiText.text = FramesPerSec.ToString() + " fps";
		}
	}


    IEnumerator FPS2DToolkit()
    {
        for (; ; )
        {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            mUIText.text = FramesPerSec.ToString() + " fps";
            // Commit rebuilds the text mesh so the new string is displayed.
            mUIText.Commit();
        }
    }
}
