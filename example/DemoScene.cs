/*
 * Builds the whole game hierarchy in code and returns its root GameScene, which Program then runs
 * frame by frame. Build makes each object through Add and writes private serialized fields through
 * Set. Add creates a named GameObject under a parent component's transform and returns the
 * requested component. Set reflects over the runtime type and every base type. Most objects hang
 * under the GameplayDirector, so lookups down from it, such as SpawnManager's, find them. The
 * gamepad flag picks the InputController's type, and a non-null loadingFrom adds a root
 * LoadingScreen carrying that name.
 */
using Game;
using Game.GUI;
using Game.Gameplay;
using Game.Gameplay.AI;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;

// Builds in code what the scene file holds: the objects, their hierarchy and serialized fields.
public static class DemoScene
{
    /// <summary>
    /// With the defaults (false, null) the controller type is Unknown and no LoadingScreen is
    /// created.
    /// </summary>
    public static GameScene Build(bool gamepad = false, string loadingFrom = null)
    {
        GameScene scene = Add<GameScene>("GameScene", null, Vector3.zero);
        // EControllerType.Unknown is the enum's zero value, so passing it leaves the field as it
        // would be if never written.
        Set(Add<InputController>("InputController", scene, Vector3.zero), "m_Type", gamepad ? EControllerType.Gamepad : EControllerType.Unknown);

        Frontend frontend = Add<Frontend>("Frontend", scene, Vector3.zero);
        // Frontend looks its AudioSource up with GetComponent during initialization, so the source
        // must sit on the Frontend's own object.
        frontend.gameObject.AddComponent<AudioSource>();
        // The views are children of Frontend because it collects them with
        // GetComponentsInChildren<View>(true).
        Add<RespawnView>("RespawnView", frontend, Vector3.zero);
        Add<GameFinishedView>("GameFinishedView", frontend, Vector3.zero);
        Add<GameFailedView>("GameFailedView", frontend, Vector3.zero);

        GameplayDirector director = Add<GameplayDirector>("GameplayDirector", scene, Vector3.zero);
        Set(director, "m_InitialDifficulty", EDifficulty.NORMAL);
        Set(director, "m_GameMode", EGameMode.NORMAL);
        Add<SpawnManager>("SpawnManager", director, Vector3.zero);
        // SpawnManager uses the first point of a type in hierarchy order. That makes (20, 0, 0)
        // the enemy's starting point, because it is added before (-30, 0, 0).
        AddSpawnPoint(director, ESpawnPointType.Player, new Vector3(0, 0, 0));
        AddSpawnPoint(director, ESpawnPointType.Enemy, new Vector3(20, 0, 0));
        AddSpawnPoint(director, ESpawnPointType.Enemy, new Vector3(-30, 0, 0));
        AddSpawnPoint(director, ESpawnPointType.Item, new Vector3(3, 0, 3));
        // AudioManager.Music reads the AudioSource from its own object, so the source goes there
        // and gets a clip to play.
        Add<AudioManager>("AudioManager", director, Vector3.zero).gameObject.AddComponent<AudioSource>().clip = new AudioClip();
        TrapsManager traps = Add<TrapsManager>("TrapsManager", director, Vector3.zero);
        // The three inactive children form TrapsManager's pool, and an inactive trap counts as
        // free, so all three start available.
        for (int i = 0; i < 3; i++)
            Add<Transform>("Trap", traps, Vector3.zero).gameObject.SetActive(false);
        Add<ScaryObjectManager>("ScaryObjectManager", director, Vector3.zero);
        // It starts hidden, and ScaryObjectManager.StartGameplay activates the director's scary
        // objects.
        Add<ScaryObject>("ScaryObject", director, new Vector3(5, 0, -5)).SetActive(false);
        // The effect is a child of EffectManager so that EffectManager.Initialize finds and
        // deactivates it.
        Add<GameplayEffect>("GameplayEffect", Add<EffectManager>("EffectManager", director, Vector3.zero), Vector3.zero);
        Add<TutorialManager>("TutorialManager", director, Vector3.zero);
        Add<Player>("Player", director, Vector3.zero);

        // The enemy starts on the first enemy spawn point.
        Enemy enemy = Add<Enemy>("Enemy", director, new Vector3(20, 0, 0));
        // The state machine reads the Enemy, the NavMeshAgent and its states from this same object
        // in its Start, so all of them are added here.
        enemy.gameObject.AddComponent<NavMeshAgent>();
        // The waypoints are parented to the director rather than the enemy, so they stay in place
        // while the enemy moves; GetWaypointPosition cycles between the two.
        Set(enemy.gameObject.AddComponent<HDK_AIZombieStateMachine>(), "m_Waypoints", new[]
        {
            Add<Transform>("Waypoint", director, new Vector3(20, 0, 10)),
            Add<Transform>("Waypoint", director, new Vector3(20, 0, -10))
        });
        enemy.gameObject.AddComponent<HDK_AIZombieState_TargetLost>();
        enemy.gameObject.AddComponent<Weapon>();

        // The exit is stored on the director as its m_FinalObject.
        Set(director, "m_FinalObject", Add<InteractiveObject>("Exit", director, new Vector3(0, 0, -10)));
        // The link runs from (10, 0, 0) to (6, 0, 0), with the Door child halfway along at (8, 0,
        // 0).
        OffMeshLink link = Add<OffMeshLink>("DoorLink", director, Vector3.zero);
        link.startTransform = Add<Transform>("LinkStart", link, new Vector3(10, 0, 0));
        link.endTransform = Add<Transform>("LinkEnd", link, new Vector3(6, 0, 0));
        Add<OpenableInteractiveObject>("Door", link, new Vector3(8, 0, 0));
        // Both AIWaypoints are children of the wardrobe, so HidingPlace.AIWaypoints returns them.
        HidingPlace hidingPlace = Add<HidingPlace>("Wardrobe", director, new Vector3(0, 0, 5));
        Add<AIWaypoint>("AIWaypoint", hidingPlace, new Vector3(2, 0, 5));
        Add<AIWaypoint>("AIWaypoint", hidingPlace, new Vector3(-2, 0, 5));
        Add<PlayerItem>("Key", director, Vector3.zero);
        Add<AttractivePoint>("Radio", director, new Vector3(10, 0, 10));

        new GameObject("Ads") { tag = "Reklama" }.AddComponent<Reklamy>();
        // The LoadingScreen is a root object, outside the GameScene hierarchy.
        if (loadingFrom != null)
            Set(Add<LoadingScreen>("LoadingScreen", null, Vector3.zero), "m_StartSceneName", loadingFrom);
        return scene;
    }

    // Sets a serialized field as the scene file would.
    public static void Set(object target, string field, object value)
    {
        // GetField with DeclaredOnly sees only the fields each type declares itself, and a derived
        // type's GetField does not return its bases' private fields, so every type in the chain is
        // checked. A name that matches nothing is skipped without error.
        for (System.Type type = target.GetType(); type != null; type = type.BaseType)
            type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)?.SetValue(target, value);
    }

    private static void AddSpawnPoint(Component parent, ESpawnPointType type, Vector3 position)
    {
        // The object name comes from the enum value, for example "EnemySpawnPoint".
        Set(Add<SpawnPoint>(type + "SpawnPoint", parent, position), "m_Type", type);
    }

    private static T Add<T>(string name, Component parent, Vector3 position) where T : Component, new()
    {
        GameObject obj = new GameObject(name);
        // A null parent leaves the object at the root.
        obj.transform.parent = parent == null ? null : parent.transform;
        // The position is set after parenting, so it is a world position.
        obj.transform.position = position;
        // GetComponent comes first because every GameObject already has a Transform:
        // Add<Transform>("Trap", ...) returns that existing transform instead of adding one.
        return obj.GetComponent<T>() ?? obj.AddComponent<T>();
    }
}
