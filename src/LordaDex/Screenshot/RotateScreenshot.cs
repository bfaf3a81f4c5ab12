/*
 * Rotates each finished screenshot a quarter turn. While the component is enabled, its handler
 * stays subscribed to ScreenshotTaker's resolution-end delegate. Each callback builds a copy of
 * the texture with width and height swapped, destroys the old texture and stores the copy back in
 * the same ScreenshotResolution.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace LordaDex.Screenshot
{
    // Rotate the resulting image 90 degree 
    [ExecuteInEditMode]
    public class RotateScreenshot : MonoBehaviour
    {
        void OnEnable()
        {
            // Removing the handler first keeps a repeated OnEnable from subscribing it twice.
            ScreenshotTaker.onResolutionUpdateEndDelegate -= EndCallback;
            ScreenshotTaker.onResolutionUpdateEndDelegate += EndCallback;
        }

        void OnDisable()
        {
            ScreenshotTaker.onResolutionUpdateEndDelegate -= EndCallback;
        }

        private void EndCallback(ScreenshotResolution res)
        {
            RotateTexture(res);
        }

        // rotate an image and save it in the ScreenshotResolution
        private void RotateTexture(ScreenshotResolution res)
        {

            // Width and height are swapped, so a 4x2 source gives a 2x4 result, without mipmaps.
            Texture2D dest = new Texture2D(res.m_Texture.height, res.m_Texture.width, res.m_Texture.format, false);

            for (int i = 0; i < res.m_Texture.width; i++)
            {
                for (int j = 0; j < res.m_Texture.height; j++)
                {
                    Color pixel = res.m_Texture.GetPixel(res.m_Texture.width - 1 - i, j);
                    // Source pixel (w-1-i, j) lands at (j, i). With w=4, source (3,0) goes to
                    // (0,0), so the rightmost source column becomes the bottom row.
                    dest.SetPixel(j, i, pixel);
                }
            }

            // SetPixel changes take effect on the texture only after Apply.
            dest.Apply();

            Debug.Log("Screenshot rotated");

            // The old texture is destroyed before its reference is replaced, so it is not left
            // orphaned.
            Object.DestroyImmediate(res.m_Texture);
            res.m_Texture = dest;
        }
    }
}
