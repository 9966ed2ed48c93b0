/*
 * Abstract base for a zombie AI state component. The state machine calls SetStateMachine on each
 * state in its Start. Each frame it calls OnUpdate on the current state, whose returned
 * AIStateType names the state to switch to. OnEnterState runs on each switch, and
 * OnDestinationReached runs when the target is reached.
 */
using Game.Gameplay;
using UnityEngine;

public abstract class HDK_AIZombieState : MonoBehaviour
{
    protected HDK_AIZombieStateMachine _stateMachine;
    /// <summary>
    /// Both fields receive the same machine in SetStateMachine.
    /// </summary>
    protected HDK_AIZombieStateMachine _zombieStateMachine;

    /// <summary>
    /// Owner is usable only after SetStateMachine and after the machine's own Start has set its
    /// Owner.
    /// </summary>
    public Enemy Owner { get { return _stateMachine.Owner; } }

    public void SetStateMachine(HDK_AIZombieStateMachine stateMachine)
    {
        _stateMachine = stateMachine;
        _zombieStateMachine = stateMachine;
    }

    public abstract AIStateType GetStateType();

    public abstract AIStateType OnUpdate();

    public virtual void OnEnterState()
    {
    }

    public virtual void OnDestinationReached(bool isReached)
    {
    }
}
