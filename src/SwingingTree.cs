/*
 * Holds one tree's swing settings: its transform, per-axis speeds and maximum angles, and a
 * direction. The constructor stores each argument unchanged.
 */
using UnityEngine;

public class SwingingTree
{
    public Transform tree;
    public float speedX;
    public float speedY;
    public float maxAngleX;
    public float maxAngleY;
    public float direction;

    public SwingingTree(Transform tree, float speedX, float speedY, float maxAngleX, float maxAngleY, float direction)
    {
        this.tree = tree;
        this.speedX = speedX;
        this.speedY = speedY;
        this.maxAngleX = maxAngleX;
        this.maxAngleY = maxAngleY;
        this.direction = direction;
    }
}
