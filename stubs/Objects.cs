// Stand-in for the Unity engine's object model: only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.m_Destroyed;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject obj in GameObject.s_All)
            {
                T found = obj.activeInHierarchy ? obj.GetComponent<T>() : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> s_All = new List<GameObject>();
        internal List<Component> m_Components = new List<Component>();

        public Transform transform { get; private set; }
        public string tag { get; set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            s_All.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name };
            component.gameObject = this;
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
                if (component is T found)
                    return found;
            return default(T);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
            // behaviours.
            activeSelf = value;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return s_All.FindAll(obj => obj.tag == tag && obj.activeInHierarchy).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return s_All.Find(obj => obj.tag == tag && obj.activeInHierarchy);
        }

        internal void Collect<T>(List<T> into, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component component in m_Components)
                if (component is T found)
                    into.Add(found);
            foreach (Transform child in transform.m_Children)
                child.gameObject.Collect(into, includeInactive);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            GetComponentsInChildren(includeInactive, found);
            return found.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            gameObject.Collect(result, includeInactive);
        }
    }

    // World positions only: moving a parent does not move its children.
    public class Transform : Component
    {
        internal List<Transform> m_Children = new List<Transform>();
        private Transform m_Parent;

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
        public int childCount { get { return m_Children.Count; } }

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                value?.m_Children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// No OnEnable or OnDisable is sent when this changes, unlike Unity.
        /// </summary>
        public virtual bool enabled { get; set; } = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts even on an inactive object, where Unity logs an error and does
            // not start it.
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Step();
            if (!coroutine.m_Done)
                Coroutine.s_Running.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutine.m_Done = true;
            Coroutine.s_Running.Remove(coroutine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Collider : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1.0f;
        public bool isPlaying { get; private set; }

        public void Play(ulong delay = 0)
        {
            // isPlaying stays true until Stop, since no clip ever ends here, and the delay is
            // ignored; in Unity it turns false when the sound finishes.
            isPlaying = clip != null;
        }

        public void PlayOneShot(AudioClip shot)
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
