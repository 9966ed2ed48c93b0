/*
 * Drives a zombie's search after it loses its target. On entry it picks one destination, either a
 * valid spot from the player's hiding place or a navmesh point near the zombie, and walks there.
 * Each update first checks sight and sound threats, which hand control to Taunt, Pursuit or
 * Alerted. On arrival, OnDestinationReached stops the zombie and schedules a trap. Once that time
 * passes, TrySpawnTrap places the trap, may plan another and clears the destination, so that
 * update returns Alerted. The state also ends in Alerted when its random duration runs out.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class HDK_AIZombieState_TargetLost : HDK_AIZombieState
{
    /// <summary>
    /// Times are in seconds. m_PatrolTrapChance is compared against a roll from 0 to 1, so 0.5
    /// plans a follow-up trap about half the time.
    /// </summary>
    [SerializeField]
    private float m_MinStateTime = 10f, m_MaxStateTime = 25f, m_Speed = 1f, m_PatrolTrapChance = 0.5f, m_MaxSpawnTrapTime = 5f;
    /// <summary>
    /// m_SpawnTrapTime stays 0 while moving. After arrival it holds the level time of the pending
    /// trap.
    /// </summary>
    private float m_StateEndTime, m_SpawnTrapTime;

    private Game.Gameplay.Player m_PlayerTarget;
    /// <summary>
    /// Search spots copied from the player's hiding place. Each spot used is removed, so it is not
    /// picked twice.
    /// </summary>
    private List<Vector3> m_Waypoints = new List<Vector3>();
    private Vector3 m_Destination = Vector3.zero;

    public override AIStateType GetStateType()
    {
        return AIStateType.TargetLost;
    }

    public override void OnEnterState()
    {
        base.OnEnterState();

        if (_zombieStateMachine == null)
        {
            return;
        }

        // With 10 and 25, the search lasts between 10 and 25 seconds of level time.
        m_StateEndTime = Time.timeSinceLevelLoad + Random.Range(m_MinStateTime, m_MaxStateTime);
        // Must be set before LoadWaypoints, which reads the hiding place from it.
        m_PlayerTarget = _stateMachine.Owner.GameplayDirector.Player;
        LoadWaypoints();
        
        _zombieStateMachine.navAgent.isStopped = true;
        _zombieStateMachine.NavAgentControl(true, true);
        _zombieStateMachine.seeking = 0;
        _zombieStateMachine.feeding = false;
        _zombieStateMachine.attackType = 0;
        _zombieStateMachine.speed = 0f;
        _zombieStateMachine.ClearTarget();
        _zombieStateMachine.navAgent.isStopped = true;
        m_SpawnTrapTime = 0f;
        
        // The destination is chosen only here, so each entry into this state visits a single spot.
        SetNextDestination();
    }

    public override AIStateType OnUpdate()
    {
        if (_zombieStateMachine == null)
        {
            return AIStateType.Idle;
        }
        var director = _zombieStateMachine.Owner ? _zombieStateMachine.Owner.GameplayDirector : null;
        // A missing or dead player ends the search in Idle before any threat is considered.
        if (director == null || director.Player == null || director.Player.IsAlive == false)
        {
            return AIStateType.Idle;
        }

        // Threats are checked in priority order: a seen player who is not hidden, then light, then
        // any sound, then food. A seen player who is hiding falls through and the search goes on.
        if (_zombieStateMachine.VisualThreat.type == AITargetType.Visual_Player && m_PlayerTarget.IsHidden == false)
        {
            _zombieStateMachine.SetTarget(_zombieStateMachine.VisualThreat);

            if (_zombieStateMachine.GetIsTauntReady())
            {
                return AIStateType.Taunt;
            }

            return AIStateType.Pursuit;
        }
        else if (_zombieStateMachine.VisualThreat.type == AITargetType.Visual_Light)
        {
            _zombieStateMachine.SetTarget(_zombieStateMachine.VisualThreat);

            return AIStateType.Alerted;
        }
        else if (_zombieStateMachine.AudioThreat.type == AITargetType.Audio || _zombieStateMachine.targetType == AITargetType.Audio)
        {
            _zombieStateMachine.SetTarget(_zombieStateMachine.AudioThreat);

            return AIStateType.Alerted;
        }
        else if (_zombieStateMachine.VisualThreat.type == AITargetType.Visual_Food)
        {
            _zombieStateMachine.SetTarget(_zombieStateMachine.VisualThreat);

            return AIStateType.Pursuit;
        }

        // Read before TrySpawnTrap, which can clear m_Destination. This tells a just-spawned trap
        // apart from a search that never had a destination.
        bool hadDestination = m_Destination != Vector3.zero;
        TrySpawnTrap();

        // Vector3.zero marks "no destination": no usable waypoint was found, or a trap was just
        // spawned and TrySpawnTrap has already rolled whether to plan another.
        if (m_Destination == Vector3.zero)
        {
            // End of pursuit search, go back to patrol
            if (!hadDestination)
                _zombieStateMachine.IsTrapSpawnPlanned = true; // plan trap
            return AIStateType.Alerted; // return to alerted state if destination is zero
        }

        if (_zombieStateMachine.navAgent.pathPending == true)
        {
            _zombieStateMachine.speed = 0f;
            return AIStateType.TargetLost;
        }

        // While a trap is pending, speed stays at the 0 set on arrival. Otherwise, including when
        // m_SpawnTrapTime is 0, the zombie walks at m_Speed.
        if (m_SpawnTrapTime < Time.timeSinceLevelLoad)
        {
            _zombieStateMachine.speed = m_Speed;
        }

        if (!_zombieStateMachine.useRootRotation)
        {
            // update orientation
            Vector3 dir = _zombieStateMachine.navAgent.desiredVelocity;
            if (dir != Vector3.zero)
            {
                Quaternion rot = Quaternion.LookRotation(dir);
                // The factor deltaTime closes only a small part of the angle each frame, about
                // 1/60 at 60 frames per second.
                _zombieStateMachine.transform.rotation = Quaternion.Slerp(_zombieStateMachine.transform.rotation, rot, Time.deltaTime * 1f);
            }
        }

        _zombieStateMachine.navAgent.SetDestination(m_Destination);

        if (Time.timeSinceLevelLoad > m_StateEndTime)
        {
            // On timeout the agent is sent toward the state machine's waypoint and restarted
            // before control passes to Alerted.
            _zombieStateMachine.navAgent.SetDestination(_zombieStateMachine.GetWaypointPosition(false));
            _zombieStateMachine.navAgent.isStopped = false;

            return AIStateType.Alerted;
        }

        return AIStateType.TargetLost;
    }

    public override void OnDestinationReached(bool isReached)
    {
        base.OnDestinationReached(isReached);

        if (_zombieStateMachine == null || isReached == false)
        {
            return;
        }

        // A trap that is already scheduled keeps its first time, so repeated arrival reports do
        // not push it back.
        if (m_SpawnTrapTime > 0f)
        {
            return;
        }

        _zombieStateMachine.speed = 0f;
        // With m_MaxSpawnTrapTime at 5, the trap comes 1 to 5 seconds after arrival, and the
        // zombie waits at speed 0 until then.
        m_SpawnTrapTime = Time.timeSinceLevelLoad + Random.Range(1f, m_MaxSpawnTrapTime);
    }

    private void LoadWaypoints()
    {
        // A player who is not hiding leaves m_Waypoints empty, so the navmesh fallback is used
        // instead. Spots left from an earlier search are dropped first.
        m_Waypoints.Clear();
        var hidingPlace = m_PlayerTarget.HidingPlace;
        if (hidingPlace == null)
        {
            return;
        }

        foreach (var waypoint in hidingPlace.AIWaypoints)
        {
            m_Waypoints.Add(waypoint.Position);
        }
    }

    private Vector3 GetRandomWaypoint()
    {
        // If we have waypoints set, use them
        if (m_Waypoints.Count > 0)
        {
            // The loop walks from the last index down and takes the first spot the traps manager
            // accepts, removing it. If no spot passes, zero is returned and the list is kept.
            m_Waypoints.Shuffle();

            var waypointCount = m_Waypoints.Count;
            while (waypointCount-- > 0)
            {
                var waypoint = m_Waypoints[waypointCount];
                if (Owner.GameplayDirector.TrapsManager.IsPositionValid(waypoint))
                {
                    m_Waypoints.RemoveAt(waypointCount);
                    return waypoint;
                }
            }

            return Vector3.zero;
        }

        // Otherwise sample the navmesh around the current position
        NavMeshHit hit;
        // Without hiding-place spots, the nearest navmesh point within 2 units, limited to the
        // agent's area mask, is used. If none is found, zero means no destination.
        if (NavMesh.SamplePosition(transform.position, out hit, 2f, _stateMachine.navAgent.areaMask))
        {
            return hit.position;
        }

        return Vector3.zero;
    }

    private void SetNextDestination()
    {
        m_Destination = GetRandomWaypoint();

        if (m_Destination == Vector3.zero)
        {
            return;
        }

        // The distance passed is the straight-line distance from the zombie to the spot.
        _zombieStateMachine.SetTarget(AITargetType.Waypoint, null, m_Destination, (m_Destination - transform.position).magnitude);
        _zombieStateMachine.navAgent.isStopped = false;
        _zombieStateMachine.navAgent.SetDestination(m_Destination);
    }

    private void TrySpawnTrap()
    {
        if (m_Destination == Vector3.zero)
        {
            return;
        }

        // A value of 0 means the destination has not been reached yet, so there is nothing to
        // spawn.
        if (m_SpawnTrapTime <= 0f)
        {
            return;
        }

        if (m_SpawnTrapTime > Time.timeSinceLevelLoad)
        {
            return;
        }

        // Cleared before spawning, so a later arrival can schedule a new trap.
        m_SpawnTrapTime = 0f;

        // Do the spawn
        _zombieStateMachine.SpawnTrap(m_Destination);

        // decide if plan a trap at pursued location
        var chance = Random.Range(0f, 1f);
        if (chance <= m_PatrolTrapChance)
        {
            _zombieStateMachine.IsTrapSpawnPlanned = true;
        }

        // Reset our destination
        m_Destination = Vector3.zero; 
    }
}
