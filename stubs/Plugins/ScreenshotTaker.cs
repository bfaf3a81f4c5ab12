// Stand-in for the LordaDex Ultimate Screenshot Creator: ScreenshotTaker raises onResolutionUpdateEndDelegate
// for each captured resolution (listeners such as RotateScreenshot may replace its texture); the host captures
// with ScreenshotTaker.Capture. Listeners are cleared on PlayerLoop.Resetting.
using UnityEngine;

namespace LordaDex.Screenshot
{
    public class ScreenshotResolution
    {
        public int m_Width, m_Height;
        public Texture2D m_Texture;

        public ScreenshotResolution() { }

        public ScreenshotResolution(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public static class ScreenshotTaker
    {
        public delegate void UpdateDelegate(ScreenshotResolution res);

        public static event UpdateDelegate onResolutionUpdateEndDelegate;

        static ScreenshotTaker() { PlayerLoop.Resetting += () => onResolutionUpdateEndDelegate = null; }

        /// <summary>Reports a capture of that resolution, making it a blank texture of its size if it has none.</summary>
        public static ScreenshotResolution Capture(ScreenshotResolution res)
        {
            if (res.m_Texture == null) res.m_Texture = new Texture2D(res.m_Width, res.m_Height);
            if (onResolutionUpdateEndDelegate != null) onResolutionUpdateEndDelegate(res);
            return res;
        }

        /// <summary>Captures a blank screen of that size; returns it after the listeners ran.</summary>
        public static ScreenshotResolution Capture(int width, int height)
        {
            return Capture(new ScreenshotResolution(width, height));
        }
    }
}
