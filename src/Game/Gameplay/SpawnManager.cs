/*
 * Places the player, the enemy and items at spawn points. Initialize keeps the given points and
 * finds the first Player, the first Enemy and all NPCs under the director, inactive ones included.
 * Each later call filters the points by type again. The player and enemy use the first point of
 * their type in array order, or the enemy can be teleported to the enemy point farthest from the
 * player. Items take item points one after another.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    public class SpawnManager : MonoBehaviour
    {
        public Player Player { get; private set; }
        public Enemy Enemy { get; private set; }
        public List<NPC> NPCs { get; private set; }

        private SpawnPoint[] m_Points;
        /// <summary>
        /// m_ItemCount only grows: the n-th SpawnItem call uses the n-th item point, so there must
        /// be at least as many item points as calls.
        /// </summary>
        private int m_ItemCount;

        public void Initialize(GameplayDirector director, SpawnPoint[] points)
        {
            m_Points = points;
            Player = director.GetComponentInChildren<Player>(true);
            Enemy = director.GetComponentInChildren<Enemy>(true);
            NPCs = new List<NPC>(director.GetComponentsInChildren<NPC>(true));
        }

        public void SpawnPlayer()
        {
            // With no point of the requested type, the [0] index throws
            // ArgumentOutOfRangeException.
            Player.Spawn(GetPoints(ESpawnPointType.Player)[0]);
        }

        public void RespawnPlayer()
        {
            Player.Respawn(GetPoints(ESpawnPointType.Player)[0]);
        }

        public void SpawnEnemy()
        {
            Enemy.Spawn(GetPoints(ESpawnPointType.Enemy)[0]);
        }

        public void TeleportEnemyToStartingPoint()
        {
            Enemy.TeleportTo(GetPoints(ESpawnPointType.Enemy)[0].Position);
        }

        /// <summary>
        /// With the player at (0, 0, 0) and enemy points at (20, 0, 0) and (-30, 0, 0), the
        /// distances are 20 and 30, so (-30, 0, 0) wins. On a tie, the strict &gt; keeps the
        /// earlier point. With no enemy points, farest stays null and the teleport throws.
        /// </summary>
        public void TeleportEnemyToFarestSpawnpoint()
        {
            SpawnPoint farest = null;
            foreach (SpawnPoint point in GetPoints(ESpawnPointType.Enemy))
            {
                if (farest == null || Vector3.Distance(point.Position, Player.Position) > Vector3.Distance(farest.Position, Player.Position))
                    farest = point;
            }

            Enemy.TeleportTo(farest.Position);
        }

        // Items take the item points in order, one each.
        public void SpawnItem(IPlayerItem item)
        {
            ((Component)item).transform.position = GetPoints(ESpawnPointType.Item)[m_ItemCount++].Position;
        }

        public void StartGameplay()
        {
            Enemy.Resume();
        }

        private List<SpawnPoint> GetPoints(ESpawnPointType type)
        {
            // FindAll on a copy keeps the array order, which decides the [0] choices above.
            return new List<SpawnPoint>(m_Points).FindAll(point => point.Type == type);
        }
    }
}
