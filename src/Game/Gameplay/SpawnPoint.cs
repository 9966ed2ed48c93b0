/*
 * Marks a world position for spawning a player, an enemy or an item. The type is a serialized
 * field whose default is Player, the enum's first member.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public enum ESpawnPointType
    {
        Player,
        Enemy,
        Item
    }

    public class SpawnPoint : MonoBehaviour
    {
        public Vector3 Position { get { return transform.position; } }
        public ESpawnPointType Type { get { return m_Type; } }

        [SerializeField]
        private ESpawnPointType m_Type;
    }
}
