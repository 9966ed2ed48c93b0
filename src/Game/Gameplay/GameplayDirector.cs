/*
 * Coordinates one gameplay session as a scene object. Initialize, reached through ISceneObject,
 * reads settings and difficulty, initializes the spawn, trap, scary, effect and tutorial managers,
 * applies stored look and music settings, collects every IGameplayObject and subscribes to game
 * messages. Start then spawns the player, the enemy unless difficulty is CHICKEN, and items, while
 * RoundStart_Coroutine holds input and the managers' StartGameplay behind a respawn view. Player
 * deaths count attempts and either restart the round or fail the game, and the finished final
 * object ends it with success. Update releases queued speak messages one at a time.
 */
using Game.GUI;
using Game.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Gameplay
{
    public class GameplayDirector : MonoBehaviour, ISceneObject
    {
        public GameScene Scene { get; private set; }

        public Player Player { get; private set; }

        public GameSettings GameSettings { get; private set; }
        public SpawnManager SpawnManager { get; private set; }
        public AudioManager AudioManager { get; private set; }
        public TrapsManager TrapsManager { get; private set; }
        public ScaryObjectManager ScaryManager { get; private set; }
        public EffectManager EffectManager { get; private set; }
        public TutorialManager TutorialManager { get; private set; }

        /// <summary>
        /// Reads through Scene, so it is only usable after ISceneObject.Initialize has stored the
        /// scene.
        /// </summary>
        public InputController InputController { get { return Scene.InputController; } }

        public DificultySettings Difficulty { get; private set; }
        public int Attempt { get; private set; }

        public bool IsGameRunning { get; private set; }
        public bool IsExtraLocks { get; private set; }

        /// <summary>
        /// False when no tutorial manager exists or its tutorial is finished.
        /// </summary>
        public bool IsTutorial { get { return TutorialManager != null && !TutorialManager.IsTutorialFinished; } }

        public float MusicVolume { get { return GetMusicVolume(); } set { SetMusicVolume(value); } }

        public List<InteractiveObject> InteractiveObjects { get { return m_InteractiveObjects; } }

        public List<ScaryObject> ScaryObjects { get { return m_ScaryObjects; } }

        public List<NPC> NPCs { get { return SpawnManager.NPCs; } }

        public EGameMode GameMode { get { return GetGameMode(); } }

        public EControllerType ControllerType { get { return GetControllerType(); } }

        public bool WaitForTutorial {  get { return GetWaitForTutorial(); } }

        [SerializeField]
        private EDifficulty m_InitialDifficulty;

        [SerializeField]
        private EGameMode m_GameMode;

        /// <summary>
        /// Activating this object once it reports finished is what ends the game with success.
        /// </summary>
        [SerializeField]
        private InteractiveObject m_FinalObject;

        public void Pause(bool pause)
        {
            // A time scale of 0 also freezes WaitForSeconds, so the round and exit coroutines hold
            // while paused.
            Time.timeScale = !pause ? 1.0f : 0.0f;

            if (pause) {
				print("暂停");
			// Only pausing calls ShowPause on the current Android activity; resuming makes no Java
			// call.
			using (var unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (var activityObject = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activityObject.Call("ShowPause");
			}
			}
		}

        public void ActivateMusic(bool activate)
        {
            if (activate)
                AudioManager.Music.Play();
            else
                AudioManager.Music.Stop();
        }

        public void SetLookSensitivity(Vector2 value)
        {
            UserSettings.SetLookSensitivity(value);
            // Both the stored setting and the live input controller are updated, so the change
            // takes effect immediately.
            Scene.InputController.SetLookSensitivity(value);
        }

        #region Mono

        private void OnDestroy()
        {
            Deinitialize();
        }

        private void Update()
        {
            TrySendMessage();
        }

        #endregion

        #region ISceneObject

        bool ISceneObject.IsReadyForActivation { get { return GetIsReadyForActivation(); } }

        void ISceneObject.Initialize(IScene scene)
        {
            // store
            Scene = scene as GameScene;

            // Scene is stored before Initialize because SetupLookSettings reaches the input
            // controller through it.
            Initialize();
        }

        void ISceneObject.Start(IScene scene)
        {
            // The round coroutine runs up to its first wait now, disabling input and showing the
            // respawn view, while the spawns below happen in the same frame; the managers start
            // gameplay two seconds later.
            StartCoroutine(RoundStart_Coroutine());
            SpawnManager.SpawnPlayer();

            // On CHICKEN difficulty the enemy object is deactivated instead of spawned.
            if (Difficulty.Type == EDifficulty.CHICKEN)
                SpawnManager.Enemy.SetActive(false);
            else
                SpawnManager.SpawnEnemy();

            SpawnItems();
        }
        #endregion

        private List<MessageSettings> m_Messages = new List<MessageSettings>();
        /// <summary>
        /// Game time at which the first queued message is due; zero or negative means nothing is
        /// scheduled.
        /// </summary>
        private float m_MesageTime = 0.0f;

        private List<IGameplayObject> m_GameplayObjects = new List<IGameplayObject>();
        /// <summary>
        /// Filled by LoadGameplayObjects alongside the interactive and scary lists; one object can
        /// sit in several of them.
        /// </summary>
        private List<DifficultyControlledItem> m_DifficultyItems = new List<DifficultyControlledItem>(16);
        private List<InteractiveObject> m_InteractiveObjects = new List<InteractiveObject>(64);
        private List<ScaryObject> m_ScaryObjects = new List<ScaryObject>(16);

        private bool m_IsWaitingForTutorial = false;

        public void SetSensitivityBoost(Vector2 boost)
        {
            UserSettings.SetSensitivityBoost(boost);
            InputController.SetSensitivityBoost(boost);
        }

        public void SetSensitivityBoostAfter(Vector2 boostAfter)
        {
            UserSettings.SetSensitivityBoostAfter(boostAfter);
            InputController.SetSensitivityBoostAfter(boostAfter);
        }

        public void ResetOptionsToDefault()
        {
            SetLookSensitivity(GameSettings.GetSensitivity().Default);
            // Resets music to half volume; unlike SetupLookSettings, the gamepad boosts are reset
            // whatever the controller type.
            SetMusicVolume(0.5f);
            GamepadSettings settings = GameSettings.Player.GamepadSettings;
            SensitivityAssistantSettings gamepadLookXSettings = settings.HorizontalLookAssistant;
            SensitivityAssistantSettings gamepadLookYSettings = settings.VerticalLookAssistant;
            SetSensitivityBoost(new Vector2(gamepadLookXSettings.DefaultSpeedBoost, gamepadLookYSettings.DefaultSpeedBoost));
            SetSensitivityBoostAfter(new Vector2(gamepadLookXSettings.DefaultSpeedBoostAfter, gamepadLookYSettings.DefaultSpeedBoostAfter));
        }

        #region Messages

        private void OnPlayerDied(object sender, object data)
        {
			Debug.Log ("die");
			using (var unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (var activityObject = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activityObject.Call("ShowLose");
			}
            // The enemy goes back to its starting point on every death, before the attempt check.
            SpawnManager.TeleportEnemyToStartingPoint();

            // Attempt starts at 1, so with Attempts = 3 the first two deaths restart the round and
            // the third fails the game.
            if (Attempt >= GameSettings.Attempts)
                Scene.FinishGame(false);
            else {
                Attempt += 1;
                // The round coroutine starts before the reset below, so input is already off while
                // objects reset and the player respawns.
                StartCoroutine(RoundStart_Coroutine());

                StoreAttempt();
                ResetGameplay();
                TrapsManager.DespawnAll();

                SpawnManager.RespawnPlayer();
            }
        }

        private void OnInteractiveObjectActivated(object sender, object data)
        {
            InteractiveObject obj = sender as InteractiveObject;
            // Only the inspector-assigned final object counts, and only once it reports finished.
            if (obj != m_FinalObject)
                return;

            if (!obj.IsFinished)
                return;

            IsGameRunning = false;
            Scene.FinishGame(true);
        }

        private void OnEnemyReanimated(object sender, object data)
        {
            SpawnManager.TeleportEnemyToFarestSpawnpoint();
        }

        private void OnTutorialZoneExit(object sender, object data)
        {
            m_IsWaitingForTutorial = false;
        }

        #endregion

        private void Initialize()
        {
            // get settings
            GameSettings = SettingsManager.Instance.GameSettings;

            // store attempt
            Attempt = 1;
            StoreAttempt();


            // setup difficulty
            EDifficulty difficultyType = UserSettings.GetDifficulty();
            // DEBUG is what GameScene sets on a direct launch; it is replaced here so the
            // difficulty comes from m_InitialDifficulty.
            if (difficultyType == EDifficulty.DEBUG)
                difficultyType = m_InitialDifficulty;

            Difficulty = GameSettings.GetDificultySettings(difficultyType);

            // setup locks
            IsExtraLocks = UserSettings.GetExtraLocks();

            // get spawn manager
            SpawnManager = GetComponentInChildren<SpawnManager>();
            // SpawnManager must be initialized here because Player is read from it further down.
            SpawnManager.Initialize(this, GetComponentsInChildren<SpawnPoint>());

            // get audio manager
            AudioManager = GetComponentInChildren<AudioManager>();

            TrapsManager = GetComponentInChildren<TrapsManager>();
            TrapsManager.Initialize(this);

            ScaryManager = GetComponentInChildren<ScaryObjectManager>();
            ScaryManager.Initialize(this);


            EffectManager = GetComponentInChildren<EffectManager>();
            EffectManager.Initialize(this);

            SetTutorialManager();

            // player
            Player = SpawnManager.Player;

            // look sensitivity
            SetupLookSettings();

            // sound
            MusicVolume = UserSettings.GetMusicVolume();

            // load all other objects
            LoadGameplayObjects();


            // Messages are copied so TrySendMessage can remove them one by one without touching
            // the list in GameSettings.
            m_Messages.AddRange(GameSettings.Messages);

            // Each subscription here has a matching Unsubscribe in Deinitialize, which runs from
            // OnDestroy.
            Messages.Subscribe(MessageID.Player.Died, this,  OnPlayerDied);
            Messages.Subscribe(MessageID.InteractiveObject.Activated, this, OnInteractiveObjectActivated);
            Messages.Subscribe(MessageID.Enemy.Reanimated, this,  OnEnemyReanimated);
            Messages.Subscribe(MessageID.Tutorial.ZoneExit, this,  OnTutorialZoneExit);
        }

        private void SetTutorialManager()
        {
            TutorialManager = GetComponentInChildren<TutorialManager>();
            TutorialManager.Initialize(this);
            // Waiting starts true only when the tutorial is unfinished, and OnTutorialZoneExit
            // clears it; the manager itself starts inactive.
            m_IsWaitingForTutorial = !TutorialManager.IsTutorialFinished;
            TutorialManager.SetActive(false);
        }

        private void Deinitialize()
        {
            Messages.Unsubscribe(MessageID.Player.Died, this, OnPlayerDied);
            Messages.Unsubscribe(MessageID.InteractiveObject.Activated, this, OnInteractiveObjectActivated);
            Messages.Unsubscribe(MessageID.Enemy.Reanimated, this,  OnEnemyReanimated);
            Messages.Unsubscribe(MessageID.Tutorial.ZoneExit, this,  OnTutorialZoneExit);
        }

        private void ScheduleNextPlayerSpeakMessage()
        {
            if (m_Messages.Count == 0)
                return;

            // The due time is the first message's delay counted from now, e.g. a delay of 5 at 10
            // seconds since load gives 15.
            m_MesageTime = Time.timeSinceLevelLoad + m_Messages[0].Delay;
        }

        private void TrySendMessage()
        {
            // Non-positive means nothing is scheduled, which is both the initial state and the
            // state after a message is sent.
            if (m_MesageTime <= 0)
                return;

            if (m_MesageTime > Time.timeSinceLevelLoad)
                return;

            // float.MinValue empties the slot until the next round start schedules again, so each
            // round start releases at most one message.
            m_MesageTime = float.MinValue;

            // take first message
            MessageSettings message = m_Messages[0];
            // Messages leave in the order they appear in GameSettings.Messages.
            m_Messages.RemoveAt(0);

            Messages.Send(MessageID.Game.Message, this, message);
        }
        
        private void LoadGameplayObjects()
        {
            // get all gameplay objects in scene
            GetComponentsInChildren(true, m_GameplayObjects);
            foreach (IGameplayObject obj in m_GameplayObjects)
            {
                if (obj == null)
                    break;

                // initialize
                obj.Initialize(this);

                // interactive objects
                InteractiveObject interactiveObject = obj as InteractiveObject;
                if (interactiveObject != null)
                    m_InteractiveObjects.Add(interactiveObject);

                // difficulty controlled objects
                DifficultyControlledItem diffItem = obj as DifficultyControlledItem;
                if (diffItem != null)
                    m_DifficultyItems.Add(diffItem);

                ScaryObject scaryObj = obj as ScaryObject;
                if (scaryObj != null)
                    m_ScaryObjects.Add(scaryObj);
            }
        }

        private void SpawnItems()
        {
            foreach (InteractiveObject obj in m_InteractiveObjects)
            {
                // Only interactive objects that are also IPlayerItem are spawned through the spawn
                // manager.
                IPlayerItem item = obj as IPlayerItem;
                if (item == null)
                    continue;

                SpawnManager.SpawnItem(item);
            }
        }

        private void SetMusicVolume(float value)
        {
            UserSettings.SetMusicVolume(value);
            AudioManager.Music.volume = value;
            // Setting the volume also starts stopped music, so assigning MusicVolume in Initialize
            // starts it.
            if (!AudioManager.Music.isPlaying)
                AudioManager.Music.Play();
        }

        private float GetMusicVolume()
        {
            return AudioManager.Music.volume;
        }

        private bool GetIsReadyForActivation()
        {
            // GameScene polls this before starting; ready means every collected object reports
            // IsInitialized.
            for (int i = 0; i < m_GameplayObjects.SafeCount(); i++)
            {
                IGameplayObject obj = m_GameplayObjects[i];

                if (!obj.IsInitialized)
                    return false;
            }

            return true;
        }

        private void StoreAttempt()
        {
            UserSettings.SetAttempts(Attempt);
        }

        private void ResetGameplay()
        {
            foreach (IGameplayObject obj in m_GameplayObjects)
            {
                obj.Reset();
            }
        }

        private IEnumerator RoundStart_Coroutine()
        {
            IsGameRunning = false;
            // Input stays off and IsGameRunning false for 3.5 seconds of scaled time: 2 before the
            // managers start, 1 before the view closes and 0.5 after.
            InputController.EnableLookControl(false);
            InputController.EnableMovementControl(false);

            var view = Scene.Frontend.Show<RespawnView>();
            yield return new WaitForSeconds(2.0f);

            // Calls reklam only when an object tagged Reklama exists.
            if (GameObject.FindGameObjectsWithTag("Reklama").Length != 0) {
                GameObject.FindGameObjectWithTag("Reklama").GetComponent<Reklamy>().reklam();
            }



            SpawnManager.StartGameplay();
            AudioManager.StartGameplay();
            TrapsManager.StartGameplay();
            ScaryManager.StartGameplay();

            yield return new WaitForSeconds(1.0f);
            view.Close();

            yield return new WaitForSeconds(0.5f);
            InputController.EnableLookControl(true);
            InputController.EnableMovementControl(true);

            IsGameRunning = true;
            // The first queued message is timed from the moment play resumes.
            ScheduleNextPlayerSpeakMessage();

            yield break;
        }

        private EGameMode GetGameMode()
        {
            // UNKNOWN in user settings means no mode was chosen, so the inspector mode applies.
            if (UserSettings.GameMode == EGameMode.UNKNOWN)
                return m_GameMode;

            return UserSettings.GameMode;
        }

        private EControllerType GetControllerType()
        {
            // Before the scene is stored there is no input controller to ask, so Unknown is
            // returned.
            if (Scene == null)
                return EControllerType.Unknown;

            return Scene.InputController.Type;
        }

        private void SetupLookSettings()
        {
            Vector2 value = UserSettings.GetLookSensitivity();
            // A stored zero vector is treated as unset and replaced by the default sensitivity.
            SetLookSensitivity(value == Vector2.zero ? GameSettings.GetSensitivity().Default : value);

            // Boost settings apply only to gamepad control.
            if (ControllerType != EControllerType.Gamepad)
                return;

            GamepadSettings settings = GameSettings.Player.GamepadSettings;
            SensitivityAssistantSettings gamepadLookXSettings = settings.HorizontalLookAssistant;
            SensitivityAssistantSettings gamepadLookYSettings = settings.VerticalLookAssistant;

            // speed boost
            Vector2 boost = UserSettings.GetSensitivityBoost();
            // A negative stored component means unset; e.g. stored (-1, 0.3) becomes
            // (DefaultSpeedBoost of the X assistant, 0.3).
            boost.x = boost.x >= 0 ? boost.x : gamepadLookXSettings.DefaultSpeedBoost;
            boost.y = boost.y >= 0 ? boost.y : gamepadLookYSettings.DefaultSpeedBoost;
            SetSensitivityBoost(boost);

            // speed boost after
            Vector2 boostAfter = UserSettings.GetSensitivityBoostAfter();
            boostAfter.x = boostAfter.x >= 0 ? boostAfter.x : gamepadLookXSettings.DefaultSpeedBoostAfter;
            boostAfter.y = boostAfter.y >= 0 ? boostAfter.y : gamepadLookYSettings.DefaultSpeedBoostAfter;
            SetSensitivityBoostAfter(boostAfter);
        }

        private bool GetWaitForTutorial()
        {
            return false;
        }
    }
}
