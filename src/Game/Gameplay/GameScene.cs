/*
 * Runs a gameplay scene's startup and exit. Start sets up messaging and, when no LoadingScreen
 * exists, uses DEBUG difficulty and drives initialization itself; otherwise it records the loading
 * screen's start scene and leaves the IScene calls to the caller. Initialization sets up the input
 * controller and every ISceneObject in the hierarchy; a direct launch then waits each frame until
 * all report ready before starting them, while a caller can poll IsReady. FinishGame shows a
 * result view and loads the start scene after a delay.
 */
using Game.GUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Gameplay
{
    public class GameScene : BaseBehaviour, IScene
    {
        public InputController InputController { get; private set; }
        public Frontend Frontend { get; private set; }

        /// <summary>
        /// With immediately set the scene loads at once; otherwise a win or loss view is shown and
        /// the exit coroutine waits 2 seconds plus 4, about 6 seconds of scaled time, before
        /// loading.
        /// </summary>
        public void FinishGame(bool isSuccess, bool immediately = false)
        {
            if (immediately)
                ExitToMainMenu();
            else
            {
                if (isSuccess)
                Frontend.Show<GameFinishedView>();
            else
                Frontend.Show<GameFailedView>();

            StartCoroutine(ExitToMainMenu_Coroutine(4.0f));
        }
        }

        #region Mono

        private void Start()
        {
            // Messaging is set up here and torn down in OnDestroy, so subscriptions made by scene
            // objects live only as long as this scene.
            Messages.Initialize();

            LoadingScreen loadingScreen = FindObjectOfType<LoadingScreen>();

            // launch directly from scene
            if (loadingScreen == null)
            {
                // GameplayDirector replaces DEBUG with its inspector difficulty, so a direct
                // launch plays at that level.
                UserSettings.SetDifficulty(EDifficulty.DEBUG);
                StartCoroutine(StartScene_Coroutine());
            }
            else
            {
                m_StartScene = loadingScreen.StartSceneName;
            }
        }

        private void OnDestroy()
        {
            Messages.Deinitialize();
        }
        #endregion

        #region IScene

        bool IScene.IsReady { get { return GetIsReady(); } }

        void IScene.Initialize()
        {
            Initialize_Internal();
        }

        void IScene.Start()
        {
            StartScene_Internal();
        }
        #endregion

        private string m_StartScene;

        private List<ISceneObject> m_SceneObjects = new List<ISceneObject>(32);

        private void Initialize_Internal()
        {
            InputController = GetComponentInChildren<InputController>(false);
            InputController.Initialize();

            // Inactive objects are included; the list is appended to, so this must run once per
            // scene.
            m_SceneObjects.AddRange(GetComponentsInChildren<ISceneObject>(true));
            foreach (ISceneObject obj in m_SceneObjects)
            {
                obj.Initialize(this);

                // If several scene objects are Frontend instances, the last one found wins.
                Frontend frontend = obj as Frontend;
                if (frontend != null)
                    Frontend = frontend;
            }
        }

        private void StartScene_Internal()
        {
            foreach (ISceneObject obj in m_SceneObjects)
            {
                obj.Start(this);
            }
        }

        private IEnumerator StartScene_Coroutine()
        {
            Initialize_Internal();

            // One frame passes before readiness is polled, then the check repeats each frame until
            // every object is ready.
            yield return null;

            while (!GetIsReady())
            {
                yield return null;
            }

            StartScene_Internal();

            yield break;
        }

        private bool GetIsReady()
        {
            for (int i = 0; i < m_SceneObjects.Count; i++)
            {
                ISceneObject obj = m_SceneObjects[i];
                if (!obj.IsReadyForActivation)
                    return false;
            }

            // An empty list counts as ready.
            return true;
        }

        private IEnumerator ExitToMainMenu_Coroutine(float waitBeforeFinish = 4.0f)
        {
            yield return new WaitForSeconds(2.0f);

            // Calls reklam only when an object with the Reklama tag exists.
            if (GameObject.FindGameObjectsWithTag("Reklama").Length != 0) {
                GameObject.FindGameObjectWithTag("Reklama").GetComponent<Reklamy>().reklam();
            }

            yield return new WaitForSeconds(waitBeforeFinish);
            ExitToMainMenu();
        }

        private void ExitToMainMenu()
        {
            // With no recorded start scene, as in a direct launch, the menu scene is picked from
            // the frontend's controller type.
            if (m_StartScene.IsNullOrEmpty())
                m_StartScene = Frontend.ControllerType == EControllerType.Gamepad ? "NintendoStartScene" : "StartScreen";

            SceneManager.LoadScene(m_StartScene);
        }
    }
}
