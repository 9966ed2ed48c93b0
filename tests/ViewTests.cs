/*
 * Tests the view base class through a probe subclass that logs each hook together with its active
 * and opened state, and tests the gameplay effect's lifetime. Probe views are added to a started
 * scene and bound to its frontend, whose audio source they play through.
 */
using Game.GUI;
using Game.Gameplay;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ViewTests : SceneTest
{
    // A view that records what it sees at each step, and reaches the audio helpers.
    private class ProbeView : View
    {
        public List<string> Steps = new List<string>();
        public int Updates;
        /// <summary>
        /// Each hook records activeSelf/IsOpened at the moment it runs.
        /// </summary>
        protected override void OnOpen() { Steps.Add("open " + State()); }
        protected override void OnOpened() { Steps.Add("opened " + State()); }
        protected override void OnClose() { Steps.Add("close " + State()); }
        protected override void OnUpdate() { Updates++; }
        public string State() { return gameObject.activeSelf + "/" + IsOpened; }
        public void Play(AudioClip clip) { AudioPlay(clip, 0); }
        public void PlayOneShot(AudioClip clip) { AudioPlayOneShot(clip); }
        public void Stop() { AudioStop(); }
    }

    [Fact]
    public void View_ShowsAndCloses_TellingItsOwnerLast_AndUpdatesOnlyWhileShown()
    {
        Start();
        ProbeView view = new GameObject("Probe").AddComponent<ProbeView>();
        view.Initialize(Scene.Frontend, closed => view.Steps.Add("told " + view.State()));
        Assert.False(view.gameObject.activeSelf);
        Play(0.5f);
        // A view that is initialized but still hidden gets no updates.
        Assert.Equal(0, view.Updates);

        view.Show();
        Play(0.5f);
        Assert.True(view.Updates > 0);
        view.Close();
        int updates = view.Updates;
        Play(0.5f);

        Assert.Equal(updates, view.Updates);
        // The expected order is: OnOpen before the object activates, OnOpened once shown, OnClose
        // while still shown, and the owner's callback only after the view is inactive again.
        Assert.Equal(new[] { "open False/False", "opened True/True", "close True/True", "told False/False" }, view.Steps);
    }

    [Fact]
    public void ViewAudio_GoesThroughTheFrontendsSource_AndNeedsAClipAndASource()
    {
        Start();
        ProbeView view = new GameObject("Probe").AddComponent<ProbeView>();
        view.Initialize(Scene.Frontend, null);
        AudioSource source = Scene.Frontend.AudioSource;
        AudioClip clip = new AudioClip();

        // A null clip must not start playback.
        view.Play(null);
        Assert.False(source.isPlaying);
        view.Play(clip);
        Assert.Same(clip, source.clip);
        Assert.True(source.isPlaying);
        view.Stop();
        Assert.False(source.isPlaying);
        view.PlayOneShot(clip);
        Assert.True(source.isPlaying);

        // With a frontend that has no audio source, the three calls only have to return without
        // throwing.
        view.Initialize(new GameObject("NoSource").AddComponent<Frontend>(), null);
        view.Play(clip);
        view.PlayOneShot(clip);
        view.Stop();
    }

    [Theory]
    [InlineData(1.0f, true)]
    [InlineData(0.0f, false)]
    public void Effect_DeactivatesOnceItsLifetimeHasRunOut_UnlessItHasNone(float lifetime, bool ends)
    {
        Start();
        GameplayEffect effect = Find<GameplayEffect>();
        // The effect starts out finished, before its lifetime is overridden.
        Assert.True(effect.IsFinished);
        DemoScene.Set(effect, "m_Lifetime", lifetime);

        effect.Activate();
        Assert.True(effect.gameObject.activeSelf);
        // With a 1 s lifetime it is not yet finished at the 1 s mark but is after 6 s; with a zero
        // lifetime it is still active after 6 s.
        Play(1.0f);
        Assert.False(effect.IsFinished);
        Play(5.0f);
        Assert.Equal(ends, effect.IsFinished);
        Assert.Equal(!ends, effect.gameObject.activeSelf);
    }
}
