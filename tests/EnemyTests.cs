/*
 * Drives the enemy and its zombie state machine in scenes from the SceneTest base, which are set
 * up with Start or Build, advanced with Play and searched with Find. DemoScene.Set pins fields by
 * name, so chances, times and door flags take known values. AddProbes adds one ProbeState for each
 * AIStateType value from 0 to 3, and their Entered flags report which of those states the machine
 * enters. Expected positions rest on the ground plane y = 0 and on straight walking at the agent's
 * speed.
 */
using Game.Gameplay;
using Game.Gameplay.AI;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    // A state of the given type that only records that it was entered.
    private class ProbeState : HDK_AIZombieState
    {
        public AIStateType Type;
        public bool Entered;
        public override AIStateType GetStateType() { return Type; }
        public override AIStateType OnUpdate() { return Type; }
        public override void OnEnterState() { Entered = true; }
    }

    private Enemy Enemy { get { return Find<Enemy>(); } }
    private HDK_AIZombieStateMachine Zombie { get { return Find<HDK_AIZombieStateMachine>(); } }

    [Fact]
    public void Reanimated_Enemy_IsTeleportedToTheSpawnPointFarthestFromThePlayer()
    {
        Start();
        Enemy.Kill();
        Assert.False(Enemy.IsAlive);

        Play(5.1f);
        Assert.True(Enemy.IsAlive);
        Assert.Equal(new Vector3(-30, 0, 0), Enemy.Position);
    }

    [Fact]
    public void StopResume_AndTeleportTo_WithinOrOffTheNavMesh()
    {
        Start();
        Enemy.Stop();
        Assert.True(Enemy.NavMeshAgent.isStopped);
        Enemy.Resume();
        Assert.False(Enemy.NavMeshAgent.isStopped);

        // A height of 1.5 is close enough to the ground, so the enemy lands on y = 0.
        Enemy.TeleportTo(new Vector3(5, 1.5f, 5));
        Assert.Equal(new Vector3(5, 0, 5), Enemy.Position);

        Find<AttractivePoint>().MakeNoise();
        // A height of 2 is refused and the enemy stays put, yet the audio threat from the noise
        // just made is still cleared.
        Enemy.TeleportTo(new Vector3(9, 2, 9));
        Assert.Equal(new Vector3(5, 0, 5), Enemy.Position);
        Assert.Equal(AITargetType.None, Zombie.AudioThreat.type);
    }

    [Theory]
    [InlineData(false, false, true)]
    [InlineData(true, false, true)]
    [InlineData(false, true, true)]
    [InlineData(false, false, false)]
    public void OffMeshLink_IsCrossedThroughAnAIUsableDoor_AfterAWaitWhenClosed(bool open, bool locked, bool usable)
    {
        Start();
        OpenableInteractiveObject door = Find<OpenableInteractiveObject>();
        DemoScene.Set(door, "m_IsLocked", locked);
        DemoScene.Set(door, "m_IsUsableByAI", usable);
        if (open)
            door.Interact(Director.Player);
        Zombie.enabled = false;
        Enemy.TeleportTo(new Vector3(10.5f, 0, 0));
        Enemy.NavMeshAgent.speed = 4;
        // At speed 4, the 1.2 s played cover 4.8 units, from x = 10.5 to 5.7, so passing 6.5 by
        // then needs a door that was already open.
        Enemy.NavMeshAgent.SetDestination(new Vector3(4, 0, 0));

        Play(1.2f);
        Assert.Equal(open, Enemy.Position.x < 6.5f);
        // After 1.1 s more, a closed door is crossed only when it is unlocked and usable by AI;
        // otherwise the agent stays on the link and the door stays shut.
        Play(1.1f);
        bool crossed = Enemy.Position.x < 6.5f;
        Assert.Equal(usable && !locked, crossed);
        Assert.Equal(crossed, door.IsOpen);
        Assert.Equal(!crossed, Enemy.NavMeshAgent.isOnOffMeshLink);

        // A refused door is tried again, and crossed once it lets the enemy through.
        DemoScene.Set(door, "m_IsLocked", false);
        DemoScene.Set(door, "m_IsUsableByAI", true);
        Play(2.3f);
        Assert.True(Enemy.Position.x < 6.5f);

        Enemy.TeleportTo(new Vector3(0, 0, 9));
        Assert.False(Enemy.NavMeshAgent.isOnOffMeshLink);
    }

    [Fact]
    public void Taunt_Attacks_AndKillsThePlayerInReach()
    {
        Start();
        // Only the nearer spot ends the attempt: the count reaching 2, with ShowLose logged, marks
        // the kill.
        Enemy.TeleportTo(new Vector3(3, 0, 0));
        Enemy.Taunt(0);
        Assert.Equal(1, Director.Attempt);

        Enemy.TeleportTo(new Vector3(1, 0, 0));
        Enemy.Taunt(0);
        Assert.Equal(2, Director.Attempt);
        Assert.Contains("ShowLose", Log.ToString());
    }

    [Theory]
    [InlineData(1.5f, 0, 14.142136f)]
    [InlineData(3, 3, 14.456832f)]
    public void Noise_SetsTheAudioThreat_SnappedToTheNavMeshWithinTwoUnits(float height, float y, float distance)
    {
        Start();
        // Height 1.5 snaps to (10, 0, 10), while height 3 is out of reach, so the position stays
        // at (10, 3, 10).
        Find<AttractivePoint>().transform.position = new Vector3(10, height, 10);
        Find<AttractivePoint>().MakeNoise();

        Assert.Equal(AITargetType.Audio, Zombie.AudioThreat.type);
        Assert.Equal(new Vector3(10, y, 10), Zombie.AudioThreat.position);
        // The distances are measured from the origin: 14.142136 is √200, the distance to (10, 0,
        // 10), and 14.456832 is √209, the distance to (10, 3, 10).
        Assert.Equal(distance, Zombie.AudioThreat.distance, 3);
    }

    [Theory]
    [InlineData(0.0f)]
    [InlineData(1.0f)]
    public void TargetLost_FromTheStart_SearchesItsSpotAndDropsATrapThere_PlanningOneByChance(float chance)
    {
        Build();
        AddProbes();
        // With a chance of 0 or 1 the outcome is fixed: there is a trap at (20, 0, 0) either way,
        // and a trap spawn is planned only at 1.
        DemoScene.Set(Find<HDK_AIZombieState_TargetLost>(), "m_PatrolTrapChance", chance);
        Play(6.25f);

        Assert.False(Director.TrapsManager.IsPositionValid(new Vector3(20, 0, 0)));
        Assert.Equal(chance > 0, Zombie.IsTrapSpawnPlanned);
    }

    [Fact]
    public void TargetLost_SearchesAHidingPlaceWaypointNotRefusedByTraps_PausingBeforeItsTrap()
    {
        Start();
        Find<HidingPlace>().Interact(Director.Player);
        // This trap takes (-2, 0, 5), so from (3, 0, 5) the enemy walks one unit to (2, 0, 5) and
        // stops there before laying its trap.
        Director.TrapsManager.SpawnTrap(new Vector3(-2, 0, 5));
        Enemy.TeleportTo(new Vector3(3, 0, 5));

        Play(0.75f);
        Assert.Equal(0, Zombie.speed);
        Assert.True(Vector3.Distance(Enemy.Position, new Vector3(2, 0, 5)) <= 0.5f);
        Assert.True(Director.TrapsManager.IsPositionValid(new Vector3(2, 0, 5)));

        Play(5.0f);
        Assert.False(Director.TrapsManager.IsPositionValid(new Vector3(2, 0, 5)));

        // Searching again once the player is out, the zombie keeps no spot of the hiding place.
        Find<HidingPlace>().Interact(Director.Player);
        Enemy.TeleportTo(new Vector3(10, 0, 5));
        Play(5.5f);
        Assert.False(Director.TrapsManager.IsPositionValid(new Vector3(10, 0, 5)));
    }

    /// <summary>
    /// Each row gives a threat, whether the player hides, and the one probe state that must be
    /// entered; every other probe must stay unentered.
    /// </summary>
    [Theory]
    [InlineData(AITargetType.Visual_Player, false, AIStateType.Taunt)]
    [InlineData(AITargetType.Visual_Player, true, AIStateType.TargetLost)]
    [InlineData(AITargetType.Visual_Light, false, AIStateType.Alerted)]
    [InlineData(AITargetType.Audio, false, AIStateType.Alerted)]
    [InlineData(AITargetType.Visual_Food, false, AIStateType.Pursuit)]
    [InlineData(AITargetType.None, true, AIStateType.Alerted)]
    public void TargetLost_LeavesByThreat_OrWhenNoSpotIsLeft(AITargetType threat, bool hidden, AIStateType next)
    {
        Build();
        ProbeState[] probes = AddProbes();
        Play(0.25f);
        if (hidden)
            Find<HidingPlace>().Interact(Director.Player);
        if (threat == AITargetType.None)
        {
            Director.TrapsManager.SpawnTrap(new Vector3(2, 0, 5));
            Director.TrapsManager.SpawnTrap(new Vector3(-2, 0, 5));
            Enemy.TeleportTo(new Vector3(3, 0, 5));
        }
        if (threat == AITargetType.Audio)
            Zombie.AudioThreat.Set(threat, null, Vector3.zero, 1);
        else
            Zombie.VisualThreat.Set(threat, null, Vector3.zero, 1);

        Play(0.1f);
        foreach (ProbeState probe in probes)
            Assert.Equal(probe.Type == next, probe.Entered);
        Assert.Equal(threat == AITargetType.None, Zombie.IsTrapSpawnPlanned);
    }

    [Fact]
    public void TargetLost_WithNoLivePlayer_GoesIdle()
    {
        Build();
        ProbeState[] probes = AddProbes();
        Play(0.25f);
        for (int i = 0; i < 3; i++)
            Director.Player.Die();

        Play(0.1f);
        Assert.True(probes[0].Entered);
    }

    [Fact]
    public void TargetLost_WhenTimeIsUp_HeadsBackToItsPatrolWaypoint()
    {
        Build();
        DemoScene.Set(Find<HDK_AIZombieState_TargetLost>(), "m_MinStateTime", 1.0f);
        DemoScene.Set(Find<HDK_AIZombieState_TargetLost>(), "m_MaxStateTime", 1.0f);
        Play(0.25f);
        Find<HidingPlace>().Interact(Director.Player);
        Enemy.TeleportTo(new Vector3(20, 0, 1));

        Play(4.0f);
        Assert.True(Enemy.Position.z > 3.0f);
    }

    private ProbeState[] AddProbes()
    {
        // Index i holds the probe whose Type is AIStateType value i, added as a component of the
        // enemy's GameObject.
        ProbeState[] probes = new ProbeState[4];
        for (int i = 0; i < probes.Length; i++)
        {
            probes[i] = Enemy.gameObject.AddComponent<ProbeState>();
            probes[i].Type = (AIStateType)i;
        }
        return probes;
    }
}
