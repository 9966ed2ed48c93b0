/*
 * Shows a timed effect: Activate enables it and restarts its countdown from m_Lifetime, and
 * OnUpdate subtracts frame time and calls Deactivate, which sets IsFinished, once the countdown
 * falls below zero.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class GameplayEffect : BaseBehaviour
    {
        public bool IsFinished { get; private set; }

        public int PreCacheAmount { get { return m_PreCacheAmount; } }

        [SerializeField]
        private float m_Lifetime = 1.0f;

        [SerializeField]
        private int m_PreCacheAmount = 10;

        private float m_Duration = 0.0f;

        public void Activate()
        {
            SetActive(true);
            m_Duration = m_Lifetime;
            IsFinished = false;
        }

        public void Deactivate()
        {
            SetActive(false);
            IsFinished = true;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // A lifetime of zero or less never expires, so such an effect stays until Deactivate
            // is called directly.
            if (m_Lifetime <= 0)
                return;

            m_Duration -= Time.deltaTime;
            // With lifetime 1.0 the effect deactivates on the first frame that takes the countdown
            // below zero, just after one second.
            if (m_Duration >= 0)
                return;

            Deactivate();
        }
    }
}
