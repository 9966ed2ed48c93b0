/*
 * An interactive object that toggles between open and closed on each accepted interaction, unless
 * it is locked. It also reports whether AI may use it, which defaults to true.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class OpenableInteractiveObject : InteractiveObject
    {
        public bool IsOpen { get; private set; }
        public bool IsUsableByAI { get { return m_IsUsableByAI; } }

        [SerializeField]
        private bool m_IsUsableByAI = true;

        [SerializeField]
        private bool m_IsLocked;

        protected override bool OnInteract(Agent agent)
        {
            // A locked object refuses, so IsOpen stays as it was and Interact sends no message.
            if (m_IsLocked)
                return false;

            IsOpen = !IsOpen;
            return true;
        }
    }
}
