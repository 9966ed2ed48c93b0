using UnityEngine;

namespace Game.Gameplay.AI
{
    // A point whose noise draws the enemy.
    public class AttractivePoint : MonoBehaviour, IAttractivePoint
    {
        public Transform Transform { get { return transform; } }

        public void MakeNoise()
        {
            Messages.Send(MessageID.Noise.Appeared, this, null);
        }
    }
}
