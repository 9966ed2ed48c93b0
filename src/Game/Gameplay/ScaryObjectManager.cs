/*
 * Keeps the director given at initialization and, when gameplay starts, activates each of the
 * director's scary objects.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class ScaryObjectManager : MonoBehaviour
    {
        private GameplayDirector m_Director;

        public void Initialize(GameplayDirector director)
        {
            m_Director = director;
        }

        public void StartGameplay()
        {
            // m_Director is set only by Initialize, so Initialize must run before StartGameplay.
            foreach (ScaryObject obj in m_Director.ScaryObjects)
                obj.SetActive(true);
        }
    }
}
