/*
 * Places a screen-edge arrow that points from FromPlayer toward ToPlayer while ToPlayer is off
 * camera, and records the flat distance that PlayerDirections uses for fading. SetTo subscribes to
 * the target's knock-out, so the arrow removes its listener and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerOneDirection : MonoBehaviour {
    [Header("Injections")]
    public Camera TargetCamera;
    public Image ArrowImage;

    [Header("Runtime")]
    public Player FromPlayer;
    public Player ToPlayer;
    public RectTransform Canvas;
    public Vector2 onScreenPos;
    public float DistanceTo;
    public bool OutsideOfCamera;

    // Update is called once per frame
    void Update () {
        var targetPosition = ToPlayer.Character.transform.position;
        Vector3 pos = TargetCamera.WorldToViewportPoint(targetPosition); // get the position of the target object in UI space
        OutsideOfCamera = pos.x < 0 || pos.x > 1 || pos.y < 0 || pos.y > 1; // does the object leave the camera
        ArrowImage.gameObject.SetActive(OutsideOfCamera);

        // DistanceTo is updated only while the target is off-screen; on-screen it keeps its last
        // value.
        if(!OutsideOfCamera) return;

        var fromPosition = FromPlayer.Character.transform.position;
        var distance = targetPosition - fromPosition;
        distance.y = 0;
        DistanceTo = distance.magnitude;
        // Scaling the vector does not change its angle for SignedAngle below.
        distance *= 100;

        // Maps the viewport point onto the screen border: (1.5, 0.5) becomes (2, 0), max 2, then
        // (0.5, 0) plus 0.5 gives (1, 0.5), the middle of the right edge.
        onScreenPos = new Vector2(pos.x - 0.5f, pos.y - 0.5f) * 2;
        float max = Mathf.Max(Mathf.Abs(onScreenPos.x), Mathf.Abs(onScreenPos.y));
        onScreenPos = (onScreenPos / (max * 2)) + new Vector2(0.5f, 0.5f);
        transform.localPosition = new Vector3(onScreenPos.x * Canvas.rect.width - Canvas.rect.width / 2, onScreenPos.y * Canvas.rect.height - Canvas.rect.height / 2);

        // The ground-plane angle from +x around the up axis is negated to become the arrow's z
        // rotation in the UI.
        float direction = Vector3.SignedAngle(Vector3.right, distance, Vector3.up);
        transform.rotation = Quaternion.Euler(0, 0, -direction);
    }

    public void UpdateAlpha(float alpha) {
        Color color = ArrowImage.color;
        color.a = alpha;
        ArrowImage.color = color;
    }

    public void SetTo(Player player) {
        ToPlayer = player;
        ToPlayer.onKnockedOut.AddListener(SelfDestroy);
    }

    void SelfDestroy(Player knockedOutPlayer) {
        // The listener is removed before ToPlayer is cleared, since it is still needed to reach
        // the event.
        ToPlayer.onKnockedOut.RemoveListener(SelfDestroy);
        FromPlayer = null;
        ToPlayer = null;
        Destroy(gameObject);
    }
}
