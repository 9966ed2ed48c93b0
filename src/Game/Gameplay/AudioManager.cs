/*
 * Plays the AudioSource on its own object as music when gameplay starts.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class AudioManager : MonoBehaviour
    {
        public AudioSource Music { get { return GetComponent<AudioSource>(); } }

        public void StartGameplay()
        {
            Music.Play();
        }
    }
}
