/*
 * Holds the three text pop-ups shown for a knockout, a hit and a break.
 */
using DG.Tweening;
using UnityEngine;

public class ScreenEffects : MonoBehaviour {
    public ScreenTextEffect KnockedOut;
    public ScreenTextEffect Hit;
    public ScreenTextEffect Broken;
}
