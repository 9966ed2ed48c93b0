/*
 * Contract for a point identified by its Transform; AttractivePoint implements it.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public interface IAttractivePoint
    {
        Transform Transform { get; }
    }
}
