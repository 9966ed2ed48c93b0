using Game.Gameplay;
using System.Collections;
using UnityEngine;

namespace Game.GUI
{
    // Drives the scene it loaded: a frame after it starts it initializes the scene, waits until the
    // scene is ready, then starts it.
    public class LoadingScreen : MonoBehaviour
    {
        public string StartSceneName { get { return m_StartSceneName; } }

        [SerializeField]
        private string m_StartSceneName;

        private void Start()
        {
            StartCoroutine(LoadScene_Coroutine());
        }

        private IEnumerator LoadScene_Coroutine()
        {
            yield return null;

            IScene scene = FindObjectOfType<GameScene>();
            scene.Initialize();

            while (!scene.IsReady)
                yield return null;

            scene.Start();
        }
    }
}
