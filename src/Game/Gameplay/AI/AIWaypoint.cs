/*
 * A marker component whose Position reports its current world position.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIWaypoint : MonoBehaviour
    {
        public Vector3 Position { get { return transform.position; } }
    }
}
