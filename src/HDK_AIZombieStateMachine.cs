/*
 * Drives a zombie enemy through state components found on its object and children. Start caches
 * the Enemy, the NavMeshAgent and the states, and links each state back to this machine. Update
 * runs the current state, switches to the state whose type OnUpdate returned, and tells it when
 * the target is within half a unit. Kill stops the agent and zeroes health, which halts Update
 * until a coroutine restores the old health after m_ReanimationTime and sends Enemy.Reanimated.
 */
using Game;
using Game.Gameplay;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

// Runs the zombie's states, found as components on its object.
public class HDK_AIZombieStateMachine : MonoBehaviour
{
    public float health = 100.0f;
    public int seeking;
    public bool feeding;
    public int attackType;
    public bool useRootRotation;
    public AITarget AudioThreat;
    public AITarget VisualThreat;

    public Enemy Owner { get; private set; }
    public NavMeshAgent navAgent { get; private set; }
    public bool IsTrapSpawnPlanned { get; set; }
    public AITargetType targetType { get { return m_Target.type; } }

    /// <summary>
    /// The speed passes straight through to the NavMeshAgent, so it is usable only after Start.
    /// </summary>
    public float speed
    {
        get { return navAgent.speed; }
        set { navAgent.speed = value; }
    }

    [SerializeField]
    private Transform[] m_Waypoints;

    [SerializeField]
    private float m_TauntCooldown = 10.0f;

    [SerializeField]
    private float m_ReanimationTime = 5.0f;

    private HDK_AIZombieState[] m_States;
    private HDK_AIZombieState m_CurrentState;
    private AITarget m_Target;
    private int m_WaypointIndex;
    private float m_NextTauntTime;

    /// <summary>
    /// This replaces the whole target. The overload below instead calls Set on the m_Target field
    /// itself, changing the stored value rather than a copy.
    /// </summary>
    public void SetTarget(AITarget target)
    {
        m_Target = target;
    }

    public void SetTarget(AITargetType type, Collider collider, Vector3 position, float distance)
    {
        m_Target.Set(type, collider, position, distance);
    }

    public void ClearTarget()
    {
        m_Target.Clear();
    }

    public void ClearState()
    {
        m_CurrentState = null;
    }

    public void NavAgentControl(bool positionUpdate, bool rotationUpdate)
    {
        navAgent.updatePosition = positionUpdate;
        navAgent.updateRotation = rotationUpdate;
    }

    /// <summary>
    /// A successful check uses up the cooldown: the first call returns true, since the next time
    /// starts at 0. A call at t = 3 returns true and moves the next time to 13, so a call at t = 12
    /// returns false.
    /// </summary>
    public bool GetIsTauntReady()
    {
        if (Time.timeSinceLevelLoad < m_NextTauntTime)
            return false;

        m_NextTauntTime = Time.timeSinceLevelLoad + m_TauntCooldown;
        return true;
    }

    /// <summary>
    /// With two waypoints the index goes 0, 1, 0 on successive next calls, while next = false
    /// returns the current one. An empty array makes % throw DivideByZeroException.
    /// </summary>
    public Vector3 GetWaypointPosition(bool next)
    {
        if (next)
            m_WaypointIndex = (m_WaypointIndex + 1) % m_Waypoints.Length;

        return m_Waypoints[m_WaypointIndex].position;
    }

    public void SpawnTrap(Vector3 position)
    {
        Owner.GameplayDirector.TrapsManager.SpawnTrap(position);
    }

    public void Kill()
    {
        navAgent.isStopped = true;
        // The health before Kill is what reanimation restores. A second Kill while dead passes 0,
        // so that coroutine restores 0.
        StartCoroutine(Reanimate_Coroutine(health));
        health = 0;
    }

    private void Start()
    {
        Owner = GetComponent<Enemy>();
        navAgent = GetComponent<NavMeshAgent>();
        m_States = GetComponentsInChildren<HDK_AIZombieState>();
        foreach (HDK_AIZombieState state in m_States)
            state.SetStateMachine(this);
    }

    private void Update()
    {
        // Update does nothing while dead, before the enemy's GameplayDirector is set, or when no
        // states were found.
        if (health <= 0 || Owner.GameplayDirector == null || m_States.Length == 0)
            return;

        // After ClearState, the next Update re-enters the first state and runs its OnEnterState
        // again.
        if (m_CurrentState == null)
        {
            m_CurrentState = m_States[0];
            m_CurrentState.OnEnterState();
        }

        // The type returned by OnUpdate selects the next state. If no state has that type, or it
        // is the current one, the state stays and OnEnterState is not rerun. The distance check
        // after the switch reports to the state now current, every frame while in range.
        AIStateType type = m_CurrentState.OnUpdate();
        HDK_AIZombieState next = Array.Find(m_States, state => state.GetStateType() == type);
        if (next != null && next != m_CurrentState)
        {
            m_CurrentState = next;
            m_CurrentState.OnEnterState();
        }

        // Within half a unit of its target the zombie has reached it.
        if (m_Target.type != AITargetType.None && Vector3.Distance(transform.position, m_Target.position) <= 0.5f)
            m_CurrentState.OnDestinationReached(true);
    }

    private IEnumerator Reanimate_Coroutine(float reanimatedHealth)
    {
        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(m_ReanimationTime);

        // Restoring health lets Update resume on the next frame; the message names the Enemy as
        // sender.
        health = reanimatedHealth;
        Messages.Send(MessageID.Enemy.Reanimated, Owner, null);
    }
}
