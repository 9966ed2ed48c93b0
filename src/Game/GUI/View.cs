/*
 * Serves as the base for UI screens that are Unity components hosted by a Frontend, which supplies
 * the shared AudioSource and is told when a screen closes. Initialize stores the frontend and
 * close callback, hides the object and runs the subclass hook. Show and Close toggle the
 * GameObject around the open and close hooks. The audio helpers go through Frontend.AudioSource
 * and do nothing when the clip or source is missing.
 */
namespace Game.GUI {
    using System;
    using UnityEngine;

    public abstract class View : MonoBehaviour {
        /// <summary>
        /// Invoked with this view at the end of Close; Deinitialize clears it, so a later Close
        /// notifies no one.
        /// </summary>
        private Action<View>    m_CloseCallback;

        public Frontend         Frontend                { get; private set; }
        public bool             IsOpened                { get; private set; }
        public bool             IsInitialized           { get; private set; }

        protected View() {
        }

        /// <summary>
        /// Unity calls Update only on active objects, so OnUpdate runs only between Show and Close.
        /// </summary>
        private void Update() {
            OnUpdate();
        }

        protected virtual void OnUpdate() {
        }

        protected virtual void OnOpen() {
        }

        protected virtual void OnOpened() {
        }

        protected virtual void OnClose() {
        }

        protected virtual void OnInitialize() {
        }

        protected virtual void OnDeinitialize() {
        }

        public void Initialize(Frontend frontend, Action<View> onCloseCallback) {
            Frontend = frontend;
            m_CloseCallback = onCloseCallback;
            // The view starts hidden, and IsInitialized is still false while OnInitialize runs.
            SetActive(false);
            OnInitialize();
            IsInitialized = true;
        }

        public void Deinitialize() {
            OnDeinitialize();
            Frontend = null;
            m_CloseCallback = null;
            IsInitialized = false;
        }

        public void Show() {
            // OnOpen runs while the object is still inactive; OnOpened runs after it is active and
            // IsOpened is true.
            OnOpen();
            SetActive(true);
            IsOpened = true;
            OnOpened();
        }

        public void Close() {
            OnClose();
            SetActive(false);
            IsOpened = false;
            // The callback runs after hiding, so the receiver already sees IsOpened as false.
            if (m_CloseCallback != null)
                m_CloseCallback(this);
        }

        protected void AudioPlay(AudioClip clip, ulong delay = 0) {
            if (clip == null)
                return;
            // Requires Initialize first: with a null Frontend, this line and the other audio
            // helpers throw.
            AudioSource source = Frontend.AudioSource;
            if (source == null)
                return;
            // Replaces the shared source's clip, cutting off whatever it was playing, unlike
            // PlayOneShot, which layers sounds.
            source.clip = clip;
            source.Play(delay);
        }

        protected void AudioPlayOneShot(AudioClip clip) {
            if (clip == null)
                return;
            if (Frontend.AudioSource == null)
                return;
            Frontend.AudioSource.PlayOneShot(clip);
        }

        protected void AudioStop() {
            if (Frontend.AudioSource == null)
                return;
            Frontend.AudioSource.Stop();
        }

        protected void SetActive(bool isActive) {
            gameObject.SetActive(isActive);
        }
    }
}
