using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Game.Gameplay.AI
{
    public static class AIUtils
    {
        // Carries the agent from the link's start to its end at its speed, then completes the link.
        public static IEnumerator TraverseOffMeshLink(Agent agent, OffMeshLinkData data)
        {
            Transform transform = agent.NavMeshAgent.transform;
            transform.position = data.startPos;
            while (transform.position != data.endPos)
            {
                yield return null;
                transform.position = Vector3.MoveTowards(transform.position, data.endPos, agent.Speed * Time.deltaTime);
            }

            agent.NavMeshAgent.CompleteOffMeshLink();
        }
    }
}
