/*
 * Shows a list of countdown clips one at a time, each for Delay seconds with a scale-down pop, and
 * hides them all after the last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class StartCountdown : MonoBehaviour
{
    public List<GameObject> clips = new List<GameObject>();
    public float FromScaleAnim;
    public float Delay;

    // Use this for initialization
    void Start()
    {

    }

    public float GetTotalTime()
    {
        // Example: 3 clips and a Delay of 1 take 3 s, the moment the final clip is hidden.
        return Delay * clips.Count;
    }

    public void Show()
    {
        StartCoroutine(ShowClips());
    }

    IEnumerator ShowClips()
    {
        for (int i = 0; i < clips.Count; i++)
        {
            ShowClip(clips[i]);
            yield return new WaitForSeconds(Delay);
        }
        ShowClip();
    }

    /// <summary>
    /// Activates only the given clip; with null every clip is turned off and no scale animation
    /// plays.
    /// </summary>
    void ShowClip(GameObject shownClip = null)
    {
        foreach (var clip in clips)
        {
            clip.SetActive(clip == shownClip);
        }
        if (shownClip != null)
        {
            transform.localScale = Vector3.one * FromScaleAnim;
            transform.DOScale(1, Delay);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
