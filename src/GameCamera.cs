/*
 * Follows a player at an offset, rescales that offset when the player grows, and can jump to a
 * fixed zoomed pose and tween back. The camera's starting world position becomes the original
 * offset, which is added to the player's position. While zoomed, LateUpdate stops following, and
 * the ZoomOut tween's completion clears that flag.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class GameCamera : MonoBehaviour
{
    public Transform ZoomedTransform;
    public float ZoomOutDuration;
    public AnimationCurve ZoomOutCurve;
    
    [Range(0,1)]
    public float smoothing = 1;
    public Player PlayerToFollow;
    public float GrowTime;
    public AnimationCurve curve;
    
    [Header("Runtime")]
    public Vector3 CurrentOffset;
    
    public Vector3 OriginalOffset;
    private Quaternion OriginalRotation;
    private bool isZoomed;

    private void Awake()
    {
        if (PlayerToFollow != null)
        {
            PlayerToFollow.onGrow.AddListener(HandlePlayerGrow);
        }
        
        this.OriginalOffset = this.CurrentOffset = transform.position;
        this.OriginalRotation = transform.rotation;
    }

    private void HandlePlayerGrow()
    {
        if (PlayerToFollow == null)
            return;

        ChangeOffsetScale(PlayerToFollow.GetCameraScale(), GrowTime);
    }

    private void LateUpdate()
    {
        if (PlayerToFollow == null || isZoomed)
            return;

        Vector3 targetOffsetPosition = GetTargetOffsetPosition();
        
        // Smoothing is the fraction of the remaining distance covered each frame: 1 snaps, and 0.1
        // (set by MoveTo) closes 10% per frame.
        transform.position = Vector3.Lerp(transform.position, targetOffsetPosition, smoothing);
    }

    private Vector3 GetTargetOffsetPosition()
    {
        if (PlayerToFollow == null)
            return CurrentOffset;
        
        return PlayerToFollow.GetPosition() + CurrentOffset;
    }

    public void ChangeOffsetScale(float scale, float time)
    {
        // The offset is scaled from the original offset, not the current one, so repeated grows
        // don't compound; an original of (0, 10, -8) at scale 1.5 gives (0, 15, -12).
        Vector3 end = OriginalOffset * scale;
        
        DOTween.To(() => this.CurrentOffset, x => CurrentOffset = x, end, time).SetEase(this.curve);
    }

    public void SetZoomed()
    {
        isZoomed = true;
        transform.position = this.ZoomedTransform.position;
        transform.rotation = this.ZoomedTransform.rotation;
    }

    public void ZoomOut()
    {
        SetZoomed();
        // The return target is computed once, so any player movement during the zoom-out is picked
        // up by LateUpdate afterwards.
        Vector3 targetPosition = GetTargetOffsetPosition();
        var tween = transform.DOMove(targetPosition, ZoomOutDuration).SetEase(ZoomOutCurve);
        transform.DORotateQuaternion(OriginalRotation, ZoomOutDuration).SetEase(ZoomOutCurve);

        tween.onComplete = this.FinishZoomOut;
    }

    private void FinishZoomOut()
    {
        isZoomed = false;
    }

    public void MoveTo(Player player)
    {
        smoothing = 0.1f;
        this.PlayerToFollow = player;
    }
}
