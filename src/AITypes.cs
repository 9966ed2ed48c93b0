/*
 * Defines the zombie AI's state and target kinds, and AITarget, a mutable struct holding one
 * target's kind, collider, position and distance. Its values change only through Set and Clear.
 * Being a struct, a copy held elsewhere does not see those changes.
 */
using UnityEngine;

public enum AIStateType
{
    Idle,
    Alerted,
    Pursuit,
    Taunt,
    TargetLost
}

public enum AITargetType
{
    None,
    Waypoint,
    Visual_Player,
    Visual_Light,
    Visual_Food,
    Audio
}

public struct AITarget
{
    public AITargetType type { get; private set; }
    public Collider collider { get; private set; }
    public Vector3 position { get; private set; }
    public float distance { get; private set; }

    public void Set(AITargetType type, Collider collider, Vector3 position, float distance)
    {
        this.type = type;
        this.collider = collider;
        this.position = position;
        this.distance = distance;
    }

    public void Clear()
    {
        // Clearing sets the distance to float.MaxValue, larger than any real distance.
        Set(AITargetType.None, null, Vector3.zero, float.MaxValue);
    }
}
