/*
 * Hands out traps from the GameObjects that are its children when Initialize runs. SpawnTrap moves
 * the first free one to the requested position and shows it. IsPositionValid rejects positions too
 * close to a shown trap. DespawnAll hides every trap and blocks spawning until StartGameplay
 * clears the block.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    // Traps come from a pool of child objects; a shown trap is one in use.
    public class TrapsManager : MonoBehaviour
    {
        /// <summary>
        /// The comparison is strict: with a trap at (0, 0, 0), the position (3, 0, 0) is 3 away,
        /// not less than 3, so it is valid.
        /// </summary>
        [SerializeField]
        private float m_MinDistance = 3.0f;

        private List<GameObject> m_Traps = new List<GameObject>();
        private bool m_IsSpawnStopped;

        public void Initialize(GameplayDirector director)
        {
            // Only children present at this moment join the pool.
            for (int i = 0; i < transform.childCount; i++)
                m_Traps.Add(transform.GetChild(i).gameObject);
        }

        public void StartGameplay()
        {
            m_IsSpawnStopped = false;
        }

        public void SpawnTrap(Vector3 position)
        {
            // When every trap is shown, Find returns null and the request is dropped. Spawning
            // also works before StartGameplay, because the stop flag starts false.
            GameObject trap = m_Traps.Find(obj => !obj.activeSelf);
            if (m_IsSpawnStopped || trap == null)
                return;

            trap.transform.position = position;
            trap.SetActive(true);
        }

        public bool IsPositionValid(Vector3 position)
        {
            return !m_Traps.Exists(obj => obj.activeSelf && Vector3.Distance(obj.transform.position, position) < m_MinDistance);
        }

        public void DespawnAll()
        {
            // The stop flag is set before hiding, so later SpawnTrap calls do nothing until
            // StartGameplay.
            m_IsSpawnStopped = true;
            foreach (GameObject trap in m_Traps)
                trap.SetActive(false);
        }
    }
}
