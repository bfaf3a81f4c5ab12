/*
 * Pops a screen element in by scaling it up from zero, then hides it after ShowTime; calling Show
 * again restarts both.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ScreenTextEffect : MonoBehaviour {
    public float ShowTime;
    public float AnimTime;
    public Ease AnimEase;

    private Coroutine HideDelay;

    // Use this for initialization
    void Start () {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        // Activated first because a coroutine cannot start on an inactive object; the check below
        // still bails out if a parent keeps it inactive.
        gameObject.SetActive(true);
        if (!isActiveAndEnabled)
        {
            return;
        }
        
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(1, AnimTime).SetEase(AnimEase);
        if (HideDelay != null)
        {
            StopCoroutine(HideDelay);
        }
        HideDelay = StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(ShowTime);
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
