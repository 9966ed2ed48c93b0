// Stand-in for the Android activity that hosts the game: it logs each call it gets.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private string m_Name;

        public AndroidJavaObject(string name)
        {
            m_Name = name;
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(m_Name + "." + fieldName);
        }

        public void Call(string methodName)
        {
            Debug.Log("[host] " + m_Name + "." + methodName + "()");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
