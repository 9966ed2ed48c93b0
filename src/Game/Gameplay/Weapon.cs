/*
 * An enemy weapon. An attack kills the director's player when the player is alive and within
 * m_Reach of the weapon's position.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class Weapon : GameplayObject
    {
        [SerializeField]
        private float m_Reach = 1.5f;

        public void Attack()
        {
            Player player = GameplayDirector.Player;
            // With the default reach of 1.5, a player exactly 1.5 away dies and one 1.6 away does
            // not. GameplayDirector must already be set by Initialize.
            if (player.IsAlive && Vector3.Distance(transform.position, player.Position) <= m_Reach)
                player.Die();
        }
    }
}
