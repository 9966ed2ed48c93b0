/*
 * Reports tutorial completion from a serialized flag that defaults to true, so without other setup
 * the tutorial counts as finished.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class TutorialManager : BaseBehaviour
    {
        public bool IsTutorialFinished { get { return m_IsTutorialFinished; } }

        [SerializeField]
        private bool m_IsTutorialFinished = true;

        public void Initialize(GameplayDirector director)
        {
        }
    }
}
