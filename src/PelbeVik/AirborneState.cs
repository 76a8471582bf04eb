/*
 * A jump state. TryJump enters the state and gives the character an upward speed, and each Update
 * takes gravity off that speed and moves the character with it. On landing, with no upward speed
 * left, the speed is zeroed and the character chooses its next state. CancelJump shortens the
 * rise.
 */
using UnityEngine;

#region GameKit

namespace PelbeVik
{
    /// <summary>A jump: leaves the ground, falls under gravity and returns to locomotion on landing.</summary>
    public class AirborneState : CharacterState
    {
        /************************************************************************************************************************/

        [SerializeField] private float _JumpSpeed = 8;
        /// <summary>
        /// With a jump speed of 8 and gravity of 20, the rise lasts 8 / 20 = 0.4 s and reaches
        /// about 8² / (2 · 20) = 1.6 units.
        /// </summary>
        [SerializeField] private float _Gravity = 20;
        [SerializeField] private float _Speed = 5;

        public override bool CanEnterState => Character.Movement.IsGrounded;
        /// <summary>
        /// The machine cannot leave the jump in mid-air or while still rising.
        /// </summary>
        public override bool CanExitState => Character.Movement.IsGrounded && Character.Parameters.VerticalSpeed <= 0;

        /************************************************************************************************************************/

        public void TryJump()
        {
            // TryResetState also re-enters the state when it is already current, still subject to
            // CanEnterState. The speed is set only when the entry succeeds.
            if (Character.StateMachine.TryResetState(this))
                Character.Parameters.VerticalSpeed = _JumpSpeed;
        }

        /// <summary>Releasing the button while rising halves the rise that is left.</summary>
        public void CancelJump()
        {
            if (Character.StateMachine.CurrentState == this && Character.Parameters.VerticalSpeed > 0)
                Character.Parameters.VerticalSpeed *= 0.5f;
        }

        /************************************************************************************************************************/

        protected virtual void Update()
        {
            var parameters = Character.Parameters;
            parameters.VerticalSpeed -= _Gravity * Time.deltaTime;
            Character.Movement.Move(parameters.MovementDirection * _Speed + Vector3.up * parameters.VerticalSpeed);

            // Checked after the move, so the first frame of a jump, which lifts y above 0, does
            // not count as a landing.
            if (Character.Movement.IsGrounded && parameters.VerticalSpeed <= 0)
            {
                parameters.VerticalSpeed = 0;
                Character.CheckMotionState();
            }
        }

        /************************************************************************************************************************/
    }
}

#endregion
