/*
 * Ties a character's animation, movement, parameters and state machine together and reacts to what
 * it touches and to what it gains. Awake prepares the serialized state machine, and
 * CheckMotionState puts it back into Locomotion when it is not already there. Trigger callbacks
 * run an item's OnItemWork when entering the Item layer, and they keep GameSystem's enemy-area and
 * item-area flags set only while the character overlaps those layers. AddHp turns pickups into
 * healing or score. AddExp collects experience and raises Level through fixed thresholds,
 * improving attack value or weapon size at each step.
 */
using Animancer;
using R3;
using UnityEngine;

#region GameKit

namespace PelbeVik
{
    /// <summary>A state machine controlled character.</summary>
    public class Character : Singleton<Character>
    {
        /************************************************************************************************************************/

        [SerializeField] private AnimancerComponent _Animancer;
        [SerializeField] private CharacterMovement _Movement;
        [SerializeField] private CharacterParameters _Parameters;
        [SerializeField] private CharacterState.StateMachine _StateMachine;

        public AnimancerComponent Animancer => _Animancer;
        public CharacterMovement Movement => _Movement;
        public CharacterParameters Parameters => _Parameters;
        public CharacterState.StateMachine StateMachine => _StateMachine;

        [SerializeField] DeDamageable Unit;
        [SerializeField] MeleeWeapon nowMeleeWeapon;
        /// <summary>
        /// Reactive, so listeners see level changes; every character starts at level 1.
        /// </summary>
        public ReactiveProperty<int> Level = new ReactiveProperty<int>(1);

        /// <summary>
        /// Running experience total; nothing in this class ever lowers it.
        /// </summary>
        private float _nowExp=0;

        /************************************************************************************************************************/

        protected override void Awake()
        {
            // The state machine comes from serialized data, so it is set up here before
            // CheckMotionState or any state reads it.
            StateMachine.InitializeAfterDeserialize();
        }

        /// <summary>Attempts to restore the state machine to the default <see cref="Locomotion"/> state.</summary>
        public bool CheckMotionState()
        {
            var locomotion = StateMachine.Locomotion;
            // Short-circuits: when already in Locomotion it returns false without calling
            // TryResetState; otherwise the result is whether the reset was accepted.
            return locomotion != StateMachine.CurrentState &&
                    StateMachine.TryResetState(locomotion);
        }

        public void OnTriggerEnter(Collider collision)
        {
            Debug.Log("....enter:" + collision.gameObject.name);

            if(collision.gameObject.layer == LayerMask.NameToLayer("Item"))
            {
                // Items are handled only on entry; OnTriggerExit never calls them.
                collision.GetComponent<ItemBase>().OnItemWork();
            }
            SetArea(collision, true);
        }

        public void OnTriggerExit(Collider collision)
        {
            SetArea(collision, false);
        }

        // エリアのトリガーに立っている間だけフラグを立てる
        private void SetArea(Collider collision, bool isIn)
        {
            // Colliders on any other layer leave both flags unchanged.
            if(collision.gameObject.layer == LayerMask.NameToLayer("EnemyArea"))
            {
                GameSystem.Instance.IsInEnemyArea.Value = isIn;
            }
            else if(collision.gameObject.layer == LayerMask.NameToLayer("ItemArea"))
            {
                GameSystem.Instance.IsInItemArea.Value = isIn;
            }
        }

        public void AddHp(int v)
        {
            // The 10 points are given on every pickup. For example, 5 of 10 hit points with v = 3
            // gives 8 hit points and +10 score, while a full 10 of 10 gives +110 score and no
            // healing.
            GameSystem.Instance.AddScore(10);

            DeDamageable du = GetComponent<DeDamageable>();
            if (du.currentHitPoints.Value < du.maxHitPoints)
            {
                du.currentHitPoints.Value += v;
            }
            else
            {
                GameSystem.Instance.AddScore(100);
            }
        }

        internal void AddExp(float exp)
        {
            _nowExp += exp;

            // The else-if chain raises at most one level per call. Reaching 30 experience at level
            // 1 only gives level 2, and the next call, even with 0 experience, gives level 3.
            if(_nowExp >= 10 && Level.Value <= 1)
            {
                Level.Value = 2;
                Unit.AttackValue = 2;
            }
            else if (_nowExp >= 25 && Level.Value <= 2)
            {
                Level.Value = 3;
                nowMeleeWeapon.UpdateSize(1);
            }
            else if (_nowExp >= 60 && Level.Value <= 3)
            {
                Level.Value = 4;
                Unit.AttackValue = 3;
            }
            else if (_nowExp >= 100 && Level.Value <= 4)
            {
                Level.Value = 5;
                nowMeleeWeapon.UpdateSize(2);
            }
        }
    }
}

#endregion
