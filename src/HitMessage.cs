/*
 * Pairs a hit's world position with whether the hit struck a head.
 */
using UnityEngine;

public class HitMessage
{
    public bool IsHeadShot;
    public Vector3 Position;

    public HitMessage(bool isHeadShot, Vector3 position)
    {
        IsHeadShot = isHeadShot;
        Position = position;
    }
}
