/*
 * Keeps a UI panel's anchors matched to the device's safe area, given as fractions of the screen
 * size. Update compares the current safe area with the one last applied and reapplies only when it
 * changed. The static SafeAreaTest flag swaps in a fixed test rectangle for every instance.
 */
using UnityEngine;

public class PinToSafeArea : MonoBehaviour
{
    private Rect lastSafeArea;
    private RectTransform parentRectTransform;

    public static bool SafeAreaTest;

    private void Start()
    {
        parentRectTransform = GetComponentInParent<RectTransform>();

        // Calling Update from Start applies the anchors before the first frame is drawn.
        Update();
    }

    void Update()
    {
        Rect safeArea = Screen.safeArea;

        if (SafeAreaTest)
        {
            safeArea = new Rect(0, 102, 1125, 2202);
        }

        if (lastSafeArea != safeArea)
        {
            ApplySafeArea();
        }
    }

    void ApplySafeArea()
    {
        Rect safeArea = Screen.safeArea;

        if (SafeAreaTest)
        {
            safeArea = new Rect(0, 102, 1125, 2202);
        }

        RectTransform panel = GetComponent<RectTransform>();
        // Pixel edges become anchor fractions. For example, a safe area starting 100 pixels up on
        // a 2000-pixel-tall screen gives anchorMin.y = 0.05.
        panel.anchorMin = new Vector2(safeArea.xMin / Screen.width, safeArea.yMin / Screen.height);
        panel.anchorMax = new Vector2(safeArea.xMax / Screen.width, safeArea.yMax / Screen.height);

        // Remembering the applied rectangle stops Update from rewriting the anchors every frame.
        lastSafeArea = safeArea;
    }
}
