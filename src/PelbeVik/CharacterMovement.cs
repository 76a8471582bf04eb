using UnityEngine;

#region GameKit

namespace PelbeVik
{
    /// <summary>Moves the character over flat ground at y = 0.</summary>
    public class CharacterMovement : MonoBehaviour
    {
        /************************************************************************************************************************/

        public bool IsGrounded => transform.position.y <= 0;

        /// <summary>Moves by the velocity for this frame, facing the horizontal direction; the ground stops a fall.</summary>
        public void Move(Vector3 velocity)
        {
            var horizontal = new Vector3(velocity.x, 0f, velocity.z);
            if (horizontal != Vector3.zero)
                transform.forward = horizontal;

            var position = transform.position + velocity * Time.deltaTime;
            if (position.y < 0)
                position.y = 0;
            transform.position = position;
        }

        /************************************************************************************************************************/
    }
}

#endregion
