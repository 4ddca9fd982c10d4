using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (NavMeshAgent))]
    [RequireComponent(typeof (ThirdPersonCharacter))]
    public class AICharacterControl : MonoBehaviour
    {
        public NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
        public ThirdPersonCharacter character { get; private set; } // the character we are controlling
        public Transform target;                                    // target to aim for
		

        private void Start()
        {
            // get the components on the object we need ( should not be null due to require component so no need to check )
            agent = GetComponentInChildren<NavMeshAgent>();
            character = GetComponent<ThirdPersonCharacter>();
			
			// The character turns itself through Move, while the agent still moves the transform.
			agent.updateRotation = false;
			agent.updatePosition = true;
        }


        private void Update()
        {
			// Re-paths every frame so a moving target is followed. With no target, the path is
			// dropped and the character gets a zero move each frame and stands still.
			if (target != null)
			{
                agent.SetDestination(target.position);
				character.Move(agent.desiredVelocity, false, false);
			}
			else
			{
				agent.ResetPath();
				character.Move(Vector3.zero, false, false);
			}
        }


        /// <summary>
        /// Passing null stops the character on the next Update.
        /// </summary>
        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }
}
