/*
 * While enabled, moves the character along its movement direction at 5 units a second with no
 * vertical speed. The move faces the character that way, and the ground keeps it at y = 0.
 */
using UnityEngine;

#region GameKit

namespace PelbeVik
{
    /// <summary>Walks along <see cref="CharacterParameters.MovementDirection"/>.</summary>
    public class LocomotionState : CharacterState
    {
        /************************************************************************************************************************/

        [SerializeField] private float _Speed = 5;

        protected virtual void Update()
        {
            // The speed scales MovementDirection as given, so a longer direction vector moves the
            // character faster.
            Character.Movement.Move(Character.Parameters.MovementDirection * _Speed);
        }

        /************************************************************************************************************************/
    }
}

#endregion
