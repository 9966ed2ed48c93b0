// Stand-in for the Unity engine's player loop, time, coroutines and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The one stand-in-only call: the engine itself would drive these frames.
    public static class Engine
    {
        internal static bool s_InFrame;

        public static void PlayFrame(float length)
        {
            s_InFrame = true;
            // Coroutines started in this frame resume from the next one.
            Coroutine[] running = Coroutine.s_Running.ToArray();
            Time.deltaTime = length * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;

            List<MonoBehaviour> behaviours = Active<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.m_Started && behaviour.isActiveAndEnabled)
                {
                    behaviour.m_Started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.m_Started && behaviour.isActiveAndEnabled)
                    Send(behaviour, "Update");
            foreach (NavMeshAgent agent in Active<NavMeshAgent>())
                agent.Move();
            foreach (Coroutine coroutine in running)
            {
                if (!coroutine.m_Owner.gameObject.activeInHierarchy)
                    coroutine.m_Done = true;
                else
                    coroutine.Step();
                if (coroutine.m_Done)
                    Coroutine.s_Running.Remove(coroutine);
            }
            s_InFrame = false;
            if (SceneManager.s_Pending)
                Unload();
        }

        internal static void Unload()
        {
            SceneManager.s_Pending = false;
            foreach (GameObject obj in GameObject.s_All.ToArray())
            {
                foreach (Component component in obj.m_Components)
                {
                    if (component is MonoBehaviour)
                        Send(component, "OnDestroy");
                    component.m_Destroyed = true;
                }
                obj.m_Destroyed = true;
            }
            GameObject.s_All.Clear();
            Coroutine.s_Running.Clear();
            Time.timeSinceLevelLoad = 0;
        }

        internal static List<T> Active<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject obj in GameObject.s_All.ToArray())
                if (obj.activeInHierarchy)
                    foreach (Component component in obj.m_Components)
                        if (component is T item && (!(component is Behaviour behaviour) || behaviour.enabled))
                            found.Add(item);
            return found;
        }

        // Unity's messages are found by name, on the class or a base class, of any visibility.
        private static void Send(object target, string message)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(target, null);
                    return;
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1.0f;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal static List<Coroutine> s_Running = new List<Coroutine>();
        internal MonoBehaviour m_Owner;
        internal bool m_Done;
        private Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private float m_WaitUntil;
        private Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Step()
        {
            while (m_Stack.Count > 0 && !m_Done)
            {
                if (m_WaitUntil > Time.timeSinceLevelLoad || (m_WaitFor != null && !m_WaitFor.m_Done))
                    return;
                m_WaitFor = null;
                IEnumerator top = m_Stack.Peek();
                if (!top.MoveNext())
                {
                    m_Stack.Pop();
                    continue;
                }
                if (top.Current is WaitForSeconds wait)
                    m_WaitUntil = Time.timeSinceLevelLoad + wait.m_Seconds;
                else if (top.Current is IEnumerator nested)
                    m_Stack.Push(nested);
                else if (top.Current is Coroutine other)
                    m_WaitFor = other;
                // Any other yielded value, such as a number, runs the routine on within the same
                // frame here, unlike Unity, which resumes it on the next frame.
                if (top.Current == null || top.Current is WaitForSeconds)
                    return;
            }
            m_Done = true;
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static float Range(float min, float max)
        {
            // Max itself is never returned here, while Unity's float overload can return it.
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return s_Random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static bool s_Pending;

        public static string LoadedSceneName { get; private set; }

        // Loading ends the frame: every object of the scene is destroyed.
        public static void LoadScene(string sceneName)
        {
            LoadedSceneName = sceneName;
            Debug.Log("[engine] scene loaded: " + sceneName);
            // Only the old objects go: nothing of the new scene is built here, unlike Unity, which
            // loads the scene's objects.
            s_Pending = true;
            if (!Engine.s_InFrame)
                Engine.Unload();
        }
    }
}
