/*
 * Spawns a batch of UI items, releases them one at a time, and flies each toward a target
 * RectTransform with per-frame acceleration, while reporting progress and a completion callback.
 * Prepare must run first, because it instantiates the items hidden under this object. Animate
 * stores the callback, starts a coroutine that activates items at a fixed real-time interval, and
 * starts any synced animations. Update moves only flying items, destroys each one on arrival with
 * a vibration tick, and invokes the callback once after every item has arrived.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyAnimation : MonoBehaviour, IAnimationWithCallback
{
    public GameObject ItemPrefab;
    public RectTransform TargetTransform;
    public float StartSpeed;
    public float Acceleration;
    public float ItemsDelay;
    
    [Header("Runtime")]
    public float progress01;
    
    private List<FlyItem> items = new List<FlyItem>();
    private List<IAnimationWithCallback> syncedStart = new List<IAnimationWithCallback>();

    private int itemsFinished;
    private Action animateCallback;
    
    private void Update()
    {
        // An empty list makes Update return before progress or completion is checked.
        if (items.Count == 0)
            return;
        foreach (FlyItem item in items)
        {
            if(item.IsFlying)
            {
                Vector3 dif = this.TargetTransform.position - item.item.position;
                // Speed is a distance per frame, not per second, and grows by acceleration every
                // frame; with speed 10 and acceleration 2 the steps are 10, 12, 14. An item snaps
                // to the target once the remaining distance is within one step, so it never
                // overshoots.
                if(dif.magnitude > item.speed)
                {
                    item.item.position += dif.normalized * item.speed;
                    item.speed += item.acceleration;
                }
                else
                {
                    item.item.position = this.TargetTransform.position;
                    itemsFinished++;
                    item.IsFlying = false;
                    Destroy(item.item.gameObject);
                    GameManager.Instance.Vibration.AnimationTick();
                }
            }
        }

        // Fraction of arrived items; for example, 3 of 4 gives 0.75. The early return above keeps
        // the divisor nonzero.
        progress01 = (float) itemsFinished / items.Count;

        if (itemsFinished == items.Count)
        {
            // Replacing the list empties it, so later frames return early and the callback cannot
            // fire twice for one batch.
            items = new List<FlyItem>();
            animateCallback?.Invoke();
            animateCallback = null;
        }
    }

    public void Prepare(int itemsAmount)
    {
        progress01 = 0;
        itemsFinished = 0;
        items.Clear();
        for (int i = 0; i < itemsAmount; i++)
        {
            var item = new FlyItem();
            item.item = Instantiate(ItemPrefab, transform.position, Quaternion.identity, transform).GetComponent<RectTransform>();
            item.speed = StartSpeed;
            item.acceleration = this.Acceleration;

            item.item.gameObject.SetActive(false);
            
            items.Add(item);
        }
    }
    
    public void Animate(Action callback)
    {
        this.animateCallback = callback;
        StartCoroutine(AnimateItems());

        foreach (var another in syncedStart)
        {
            another.Animate(null);
        }
    }

    public void AddSyncStart(IAnimationWithCallback another)
    {
        syncedStart.Add(another);
    }
    
    private IEnumerator AnimateItems()
    {
        foreach (FlyItem item in items)
        {
            item.item.gameObject.SetActive(true);
            item.IsFlying = true;
            yield return new WaitForSecondsRealtime(ItemsDelay);
        }
    }
}

public class FlyItem
{
    public RectTransform item;
    public float speed;
    public float acceleration;
    public bool IsFlying;
}
