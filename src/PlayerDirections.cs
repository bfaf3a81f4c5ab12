/*
 * Creates one PlayerOneDirection arrow for each other player and fades them by distance every
 * frame. CreateDirections sets FromPlayer and Canvas on the prefab before cloning, so each copy
 * inherits them, then destroys the prefab, so a second call would work on a destroyed object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerDirections : MonoBehaviour {
    public float OpaqueDistance;
    public float TransparentDistance;
    [Header("Injections")]
    public Player CurrentPlayer;
    public RectTransform ParentCanvas;
    public PlayerOneDirection DirectionPrefab;

    List<PlayerOneDirection> directions = new List<PlayerOneDirection>();

    public void CreateDirections(List<Player> players) {
        DirectionPrefab.FromPlayer = CurrentPlayer;
        DirectionPrefab.Canvas = ParentCanvas;
        foreach(var player in players) {
            if(player == CurrentPlayer) continue;
            var direction = Instantiate(DirectionPrefab, transform);
            direction.SetTo(player);
            direction.name = "Direction to Player";
            directions.Add(direction);
        }
        Destroy(DirectionPrefab.gameObject);
    }

    // Update is called once per frame
    void Update () {
        PlayerOneDirection first = null;
        float firstDistance = 0;
        foreach(var direction in directions) {
            if(direction.ToPlayer == null) continue;
            float distance = direction.DistanceTo;
            // Tracks the nearest arrow whose target is still alive.
            if(first == null || firstDistance > distance) {
                first = direction;
                firstDistance = distance;
            }
            // Within OpaqueDistance, arrows are fully visible only while the target is off-screen.
            // Beyond it they fade linearly: with OpaqueDistance 10 and TransparentDistance 20, a
            // distance of 20 gives 0.5 and 30 gives 0.
            float alpha = direction.OutsideOfCamera ? 1 : 0;
            if(distance > OpaqueDistance) {
                alpha = Mathf.Clamp01(1 - (distance - OpaqueDistance) / TransparentDistance);
            }
            direction.UpdateAlpha(alpha);
        }
        if(first == null) return;
        // The nearest arrow is always kept opaque, even when it is past the fade range.
        if(firstDistance > OpaqueDistance) {
            first.UpdateAlpha(1);
        }
    }
}
