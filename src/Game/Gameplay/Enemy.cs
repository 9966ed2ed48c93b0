/*
 * Drives a navmesh zombie enemy by forwarding stop, resume, kill, speed and health to the
 * NavMeshAgent and the HDK_AIZombieStateMachine found on the same object. It moves the enemy onto
 * the navmesh on spawn and respawn, and turns noise messages into audio threats. Automatic
 * off-mesh link traversal is switched off, so OnUpdate starts one coroutine per link that opens a
 * door if needed and then hands movement to AIUtils; the stored coroutine handle keeps only one
 * traversal running and is what TeleportTo cancels.
 */
using Game.Gameplay.AI;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Game.Gameplay
{
    public class Enemy : Agent
    {
        public Transform LookAt { get { return m_LookAt; } }
        public Weapon Weapon { get; private set; }
        /// <summary>
        /// Reads the state machine cached in OnInitialized, so this and Health are only valid after
        /// initialization.
        /// </summary>
        public override float Speed { get { return m_AIStateMachine.speed; } }

        [SerializeField]
        private Transform m_LookAt;
        private HDK_AIZombieStateMachine m_AIStateMachine;
        /// <summary>
        /// Non-null while a link traversal runs; OnUpdate checks it to avoid starting a second
        /// coroutine, and each exit path of the coroutine resets it.
        /// </summary>
        private Coroutine m_OffMeshLinkCoroutine;

        public void Stop()
        {
            // On an inactive or disabled agent this is a no-op.
            if (!NavMeshAgent.isActiveAndEnabled)
                return;

            NavMeshAgent.isStopped = true;
        }

        public void Resume()
        {
            if (!NavMeshAgent.isActiveAndEnabled)
                return;

            NavMeshAgent.isStopped = false;
        }

        public void TeleportTo(Vector3 position)
        {
            // The target, both threats and the state are dropped first, so a teleported enemy does
            // not keep chasing what it sensed before the move.
            ClearTarget();

            // complete link if we disabled navmeshagent while its traversing it
            if (NavMeshAgent.isOnOffMeshLink)
            {
                // Stopping the coroutine before completing the link keeps it from driving the
                // agent along a link it no longer stands on; clearing the field lets OnUpdate
                // start fresh at the next link.
                if (m_OffMeshLinkCoroutine != null)
                {
                    StopCoroutine(m_OffMeshLinkCoroutine);
                    m_OffMeshLinkCoroutine = null;
                }

                NavMeshAgent.CompleteOffMeshLink();
            }

            NavMeshHit hit;
            // Searches up to 1.5 units from the requested point; if no navmesh lies that close the
            // enemy stays where it is, although its target has already been cleared.
            if (!NavMesh.SamplePosition(position, out hit, 1.5f, NavMeshAgent.areaMask))
                return;

            NavMeshAgent.Warp(hit.position);
            NavMeshAgent.transform.position = hit.position;
            // After Warp and the explicit transform move, the agent is disabled and re-enabled so
            // it starts again from the new point.
            NavMeshAgent.enabled = false;
            NavMeshAgent.enabled = true;
        }

        public void Kill()
        {
            m_AIStateMachine.Kill();
        }

        public void ClearTarget()
        {
            m_AIStateMachine.ClearTarget();
            m_AIStateMachine.AudioThreat.Clear();
            m_AIStateMachine.VisualThreat.Clear();
            m_AIStateMachine.ClearState();
        }

        public override float Health { get { return m_AIStateMachine.health; } }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Must run before Speed, Health, Kill, ClearTarget or noise handling, which all use
            // this reference.
            m_AIStateMachine = GetComponent<HDK_AIZombieStateMachine>();

            // setup navmesh agent
            NavMeshAgent.autoTraverseOffMeshLink = false;

            // get weapon
            Weapon = Components.Find(obj => obj is Weapon) as Weapon;

            Messages.Subscribe(MessageID.Noise.Appeared, this, OnNoiseAppeared);
        }

        protected override void OnSpawn(SpawnPoint spawnPoint)
        {
            base.OnSpawn(spawnPoint);

            TeleportTo(spawnPoint.Position);
        }

        protected override void OnRespawn(SpawnPoint spawnPoint)
        {
            base.OnRespawn(spawnPoint);

            TeleportTo(spawnPoint.Position);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!NavMeshAgent.isOnOffMeshLink)
                return;

            if (m_OffMeshLinkCoroutine != null)
                return;

            // Only happens while the agent waits on a link, which it does because automatic
            // traversal is off; the stored handle makes this start once per link rather than once
            // per frame.
            m_OffMeshLinkCoroutine = StartCoroutine(TraverseOffMeshLink_Coroutine());
        }

        protected override void OnAttack()
        {
            base.OnAttack();

            if (Weapon == null)
                return;

            // attack target
            Weapon.Attack();
        }

        protected override void OnTaunt(int type)
        {
            base.OnTaunt(type);

            Attack();
        }

        #region Messaging

        private void OnNoiseAppeared(object sender, object data)
        {
            IAttractivePoint point = sender as IAttractivePoint;
            // The collider and position come from the transform of the noise sender, which is
            // expected to be an IAttractivePoint.
            Collider collider = point.Transform.GetComponent<Collider>();
            Vector3 position = point.Transform.position;

            // position physically on navmesh
            NavMeshHit navMeshHit;
            // Snaps the point to navmesh within 2 units; a point with no navmesh that close is
            // kept unchanged.
            if (NavMesh.SamplePosition(position, out navMeshHit, 2, NavMeshAgent.areaMask))
                position = navMeshHit.position;

            // Distance runs from the enemy's Position to the snapped point, e.g. enemy at the
            // origin and noise snapped to (3,0,4) gives 5.
            float distance = Vector3.Distance(Position, position);
            m_AIStateMachine.AudioThreat.Set(AITargetType.Audio, collider, position, distance);
        }

        #endregion

        /// <summary>
        /// If the link has no door usable by AI, or the door refuses to open, the field is cleared
        /// on the next frame, after StartCoroutine has stored it, while the agent is still on the
        /// link. OnUpdate then starts a new attempt.
        /// </summary>
        private IEnumerator TraverseOffMeshLink_Coroutine()
        {
            OffMeshLinkData data = NavMeshAgent.currentOffMeshLinkData;
            // The door is searched among the children of the link component's object; a link
            // without one is not crossed on this attempt.
            OpenableInteractiveObject door = data.offMeshLink.GetComponentInChildren<OpenableInteractiveObject>();

            if (door == null || !door.IsUsableByAI)
            {
                yield return null;
                m_OffMeshLinkCoroutine = null;
                yield break;
            }

            if (door.IsOpen)
            {
                // An already open door is crossed at once, without the one-second wait.
                yield return TraverseOffMeshLink(data);
            }
            else
            {
                // Asks the door to open for this enemy; false means it refused, and the attempt
                // ends like the no-door case.
                bool canInteract = door.Interact(this);

                if (!canInteract)
                {
                    yield return null;
                    m_OffMeshLinkCoroutine = null;
                    yield break;
                }

                // wait for door to open
                yield return new WaitForSeconds(1.0f);

                yield return TraverseOffMeshLink(data);
            }
        }

        private IEnumerator TraverseOffMeshLink(OffMeshLinkData data)
        {
            // Control returns here only after AIUtils finishes moving across the link; the field
            // is reset afterwards so OnUpdate can handle the next link.
            yield return AIUtils.TraverseOffMeshLink(this, data);

            // stop traverse
            m_OffMeshLinkCoroutine = null;
        }

        private void OnDrawGizmos()
        {
            if (NavMeshAgent == null)
                return;

            Gizmos.color = Color.red;
            Transform t = NavMeshAgent.transform;
            // Draws a red line from one unit above the agent to two units ahead of it, showing its
            // facing in the editor.
            Gizmos.DrawLine(t.position + Vector3.up, t.position + t.forward * 2.0f);
        }
    }
}
