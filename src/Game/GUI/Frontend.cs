/*
 * Holds the game's views and opens them by type. Its ISceneObject.Initialize stores the GameScene
 * and picks up the AudioSource on its own object. It also gives each child view this frontend and
 * a close callback that logs. Show<T> then shows the first collected view of type T.
 */
using Game.Gameplay;
using System.Collections.Generic;
using UnityEngine;

namespace Game.GUI
{
    public class Frontend : MonoBehaviour, ISceneObject
    {
        public AudioSource AudioSource { get; private set; }

        /// <summary>
        /// This reads through m_Scene, so it works only after Initialize has run.
        /// </summary>
        public EControllerType ControllerType { get { return m_Scene.InputController.Type; } }

        private GameScene m_Scene;
        private List<View> m_Views = new List<View>();

        public T Show<T>() where T : View
        {
            // When no view of type T was collected, Find returns null and view.Show() throws a
            // NullReferenceException.
            T view = (T)m_Views.Find(obj => obj is T);
            view.Show();
            Debug.Log("[view] " + view.name + " opened");
            return view;
        }

        /// <summary>
        /// The frontend reports itself ready at once.
        /// </summary>
        bool ISceneObject.IsReadyForActivation { get { return true; } }

        void ISceneObject.Initialize(IScene scene)
        {
            m_Scene = scene as GameScene;
            AudioSource = GetComponent<AudioSource>();

            // Inactive views are included: every view starts hidden.
            m_Views.AddRange(GetComponentsInChildren<View>(true));
            foreach (View view in m_Views)
                view.Initialize(this, OnViewClosed);
        }

        void ISceneObject.Start(IScene scene)
        {
        }

        private void OnViewClosed(View view)
        {
            Debug.Log("[view] " + view.name + " closed");
        }
    }
}
