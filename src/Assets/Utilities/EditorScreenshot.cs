/*
 * Saves a PNG screenshot when P is pressed. Each active camera without its own target texture is
 * rendered, lowest depth first, into a temporary render texture. That texture has a fixed width
 * and the screen's aspect ratio. Its pixels are read into a cached texture, encoded and written to
 * a timestamped file name.
 */
using UnityEngine;
using System;

public class EditorScreenshot : MonoBehaviour
{
    /// <summary>
    /// Output width in pixels; the height follows from the screen's aspect ratio.
    /// </summary>
    public int mWidth = 600;
    Texture2D mScreenShotCache = null;



    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.P))
        {
            return;
        }

        string filename = "spaceduck-" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";

        int width = mWidth;
        // Example: a 1920 by 1080 screen with width 600 gives 337.5, truncated to 337.
        int height = (int)((float)Screen.height / Screen.width * width);

        // The cached texture is reused while the size is unchanged and recreated otherwise.
        if (mScreenShotCache == null || mScreenShotCache.width != width || mScreenShotCache.height != height)
        {
            mScreenShotCache = new Texture2D(width, height, TextureFormat.RGB24, false);
        }

        RenderTexture rt = RenderTexture.GetTemporary(width, height, 24);


        // Sort cameras
        Camera[] cameras = Camera.allCameras;
        // Ascending depth order makes later cameras draw over earlier ones, as they composite on
        // screen.
        Array.Sort(cameras, (left, right) =>
            {
                return left.depth.CompareTo(right.depth);
            }
        );

        foreach (Camera camera in cameras)
        {
            // Cameras already rendering to their own texture are skipped, so their target is not
            // overwritten.
            if (!camera.gameObject.activeInHierarchy || camera.targetTexture != null)
            {
                continue;
            }

            camera.targetTexture = rt;
            camera.Render();
            // Resetting the target sends the camera back to rendering to the screen.
            camera.targetTexture = null;
        }

        RenderTexture.active = rt;
        // ReadPixels reads from the active render texture, so rt is made active first and
        // deactivated before it is released.
        mScreenShotCache.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);


        byte[] bytes = mScreenShotCache.EncodeToPNG();
        // The file name is relative, so the file is written to the process working directory.
        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("Took screenshot to: {0}", filename));
    }
}
