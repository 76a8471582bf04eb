/*
 * Turns a CharacterInput's values into actions for a Character. Awake builds an input buffer over
 * the character's state machine and subscribes to the Jump and Fire properties. A jump press tries
 * a jump and a release cancels it. A fire press buffers the attack state with a timeout rather
 * than entering it at once. Each frame, Update copies the 2D move input into the character's
 * movement direction on the horizontal plane and then ticks the buffer, so a buffered attack can
 * start once the current state allows it.
 */
using Animancer;
using R3;
using System;
using UnityEngine;
using static Animancer.FSM.StateMachine<PelbeVik.CharacterState>;

#region GameKit

namespace PelbeVik
{
    /// <summary>Controls a <see cref="Character"/> by giving it inputs.</summary>
    public class GameKitCharacterBrain : MonoBehaviour
    {
        /************************************************************************************************************************/

        [SerializeField] private Character _Character;
        [SerializeField] private AirborneState _Jump;
        [SerializeField] private CharacterState _Attack;
        /// <summary>
        /// Passed to Buffer on every attack press as the buffer's timeout.
        /// </summary>
        [SerializeField] private float _AttackInputTimeOut = 0.5f;

        [SerializeField] private CharacterInput _input;

        /// <summary>
        /// Buffers the attack input so that it can be executed once the current state allows it,
        /// as long as the buffer has not timed out.
        /// </summary>
        private InputBuffer _InputBuffer;

        /************************************************************************************************************************/

        protected virtual void Awake()
        {
            // Needs _Character already assigned, because the buffer targets that character's state
            // machine.
            _InputBuffer = new(_Character.StateMachine);

            
            _input.Jump.Subscribe(_v =>
            {
                if (_v == true) _Jump.TryJump();
                else _Jump.CancelJump();
                return;
            });

            _input.Fire.Subscribe(_v =>
            {
                // Only presses are buffered; releasing the attack button does nothing.
                if (_v == true) _InputBuffer.Buffer(_Attack, _AttackInputTimeOut);
                return;
            });
        }

        /************************************************************************************************************************/

        protected virtual void Update()
        {
            UpdateMovement();
            UpdateActions();
        }

        /************************************************************************************************************************/

        private void UpdateMovement()
        {
            var move = _input.Move;

            // No input means no movement direction, so states see zero rather than a stale value.
            if(move == Vector2.zero)
            {
                _Character.Parameters.MovementDirection = Vector3.zero;
                return;
            }
            // Input x maps to world x and input y maps to z, with no vertical part. For example,
            // (0.5, 1) becomes (0.5, 0, 1), which the setter clamps to about (0.447, 0, 0.894).
            var vector = new Vector3(move.x, 0f, move.y);
            _Character.Parameters.MovementDirection = vector;
        }

        /************************************************************************************************************************/

        private void UpdateActions()
        {
            // Without this per-frame tick, a buffered attack would never be retried or expire.
            _InputBuffer.Update();
        }

        /************************************************************************************************************************/
    }
}

#endregion
