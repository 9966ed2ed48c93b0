/*
 * Base for characters carrying a NavMeshAgent. Spawn, Respawn, Attack and Taunt only forward to
 * protected virtual hooks that subclasses such as Player override. By default, spawning and
 * respawning both move the agent to the spawn point. Initialization through GameplayObject records
 * every component on the agent and its children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Game.Gameplay
{
    public class Agent : GameplayObject
    {
        /// <summary>
        /// The agent is looked up on each access, and Speed dereferences it, so an agent without a
        /// NavMeshAgent throws there.
        /// </summary>
        public NavMeshAgent NavMeshAgent { get { return GetComponent<NavMeshAgent>(); } }
        public List<Component> Components { get; private set; }
        public Vector3 Position { get { return transform.position; } }
        public virtual float Speed { get { return NavMeshAgent.speed; } }
        /// <summary>
        /// Health starts at 100, and IsAlive needs it strictly above zero, so exactly 0 counts as
        /// dead.
        /// </summary>
        public virtual float Health { get; protected set; } = 100.0f;
        public bool IsAlive { get { return Health > 0; } }

        public void Spawn(SpawnPoint spawnPoint)
        {
            OnSpawn(spawnPoint);
        }

        public void Respawn(SpawnPoint spawnPoint)
        {
            OnRespawn(spawnPoint);
        }

        public void Attack()
        {
            OnAttack();
        }

        public void Taunt(int type)
        {
            OnTaunt(type);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Components stays null until Initialize; inactive children are included.
            Components = new List<Component>(GetComponentsInChildren<Component>(true));
        }

        protected virtual void OnSpawn(SpawnPoint spawnPoint)
        {
            transform.position = spawnPoint.Position;
        }

        protected virtual void OnRespawn(SpawnPoint spawnPoint)
        {
            transform.position = spawnPoint.Position;
        }

        protected virtual void OnAttack()
        {
        }

        protected virtual void OnTaunt(int type)
        {
        }
    }
}
