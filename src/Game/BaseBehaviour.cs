/*
 * Base component that forwards Unity's per-frame Update to an overridable OnUpdate and exposes
 * SetActive for its GameObject.
 */
using UnityEngine;

namespace Game
{
    public class BaseBehaviour : MonoBehaviour
    {
        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        protected virtual void OnUpdate()
        {
        }

        /// <summary>
        /// Update is private, so subclasses override OnUpdate instead.
        /// </summary>
        private void Update()
        {
            OnUpdate();
        }
    }
}
