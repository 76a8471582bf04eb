/*
 * Plays the attack clip with the weapon GameObject active and blocks leaving the state until the
 * clip ends. It then hides the weapon and asks the character to choose its next state.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

#region GameKit

namespace PelbeVik
{
    /// <summary>Plays the attack clip with the weapon out, then returns to locomotion.</summary>
    public class AttackState : CharacterState
    {
        /************************************************************************************************************************/

        [SerializeField] private AnimationClip _Clip;
        [SerializeField] private MeleeWeapon _Weapon;

        private bool _IsAttacking;

        public override bool CanEnterState => Character.Movement.IsGrounded;
        /// <summary>
        /// The attack cannot be interrupted while the clip is playing.
        /// </summary>
        public override bool CanExitState => !_IsAttacking;

        /************************************************************************************************************************/

        public override void OnEnterState()
        {
            base.OnEnterState();
            // Runs without being awaited, so OnEnterState returns at once.
            AttackAsync().Forget();
        }

        private async UniTask AttackAsync()
        {
            _IsAttacking = true;
            // The weapon's trigger collider exists in the scene only while the clip plays.
            _Weapon.gameObject.SetActive(true);
            await Character.Animancer.Play(_Clip);
            _Weapon.gameObject.SetActive(false);
            _IsAttacking = false;
            // Called after the flag is cleared, so that CanExitState now allows the change.
            Character.CheckMotionState();
        }

        /************************************************************************************************************************/
    }
}

#endregion
