/*
 * Deactivates every GameplayEffect beneath it, inactive ones included, during initialization.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class EffectManager : MonoBehaviour
    {
        public void Initialize(GameplayDirector director)
        {
            foreach (GameplayEffect effect in GetComponentsInChildren<GameplayEffect>(true))
                effect.Deactivate();
        }
    }
}
