/*
 * Drives an enemy's animations through Animancer and carries hit or death information in a damage
 * message. Each play method records the clip it starts in a current-state field, so the enemy can
 * return to that clip later and so enabling knows whether to start idling. Enabling restores the
 * scale captured on the first enable, which undoes the shrink-to-zero at the end of the death
 * sequence for a reused enemy.
 */
using System;
using Animancer;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace PelbeVik
{
    /// <summary>
    /// <para>
    ///  - Message type.
    /// </para>
    /// </summary>
    public class DamageMessage
    {
        public enum DMTYPE
        {
            HIT,
            DEAD
        }

        public DMTYPE msgType;
        public int amount;
        public Vector3 damageSource;
        public Vector3 direction;
    }

    /// <summary>
    /// <para>
    ///  - Enemy behavior class.
    /// </para>
    /// <para>
    ///  - Base behavior for enemy entity, include idle, move, attack, hit(damage) and death.
    /// </para>
    /// </summary>
    public class EnemyBehavior : MonoBehaviour
    {
        [SerializeField]
        private AnimancerComponent _Animancer;
        [SerializeField]
        private AnimationClip _Idle;// 待机动画
        [SerializeField]
        private AnimationClip _Move;// 移动动画
        [SerializeField]
        private AnimationClip _Attack;// 攻击动画
        [SerializeField]
        private AnimationClip _Hit;// 受击动画
        [SerializeField]
        private AnimationClip _Dead;// 死亡动画
        /// <summary>
        /// Null after disabling, so ResumeState then plays nothing and the next enable falls back
        /// to idle.
        /// </summary>
        private AnimationClip _nowState; // 当前状态

        protected float m_TimerSinceLostTarget;
        protected Transform m_Target;

        public Transform target { get { return m_Target; } }

        /// <summary>
        /// Enemy entity original position.
        /// </summary>
        public Vector3 originalPosition { get; protected set; }

        protected Vector3 _srcSize = Vector3.zero;

        /// <summary>
        /// On the first enable the zero marker is replaced by the current scale. Later enables
        /// write that scale back.
        /// </summary>
        protected void OnEnable()
        {
            // update entity's size.
            if (_srcSize == Vector3.zero)
            {
                _srcSize = transform.localScale;
            }
            else
            {
                transform.localScale = _srcSize;
            }

            // get entity original position
            originalPosition = transform.position;

            // play IDLE animancer.
            if (_nowState != _Move)
            {
                _nowState = _Idle;
                _Animancer.Play(_Idle);
            }
        }

        protected void OnDisable()
        {
            _nowState = null;
        }

        public void PlayMove()
        {
            _nowState = _Move;
            _Animancer.Play(_Move);
        }

        public void PlayAttack()
        {
            // Y is zeroed so the enemy turns only around the vertical axis over 0.2 seconds and
            // never tilts toward the target.
            var direction = Singleton<BrainCentre>.Instance.transform.position - transform.position;
            direction.y = 0;
            var rotation = Quaternion.LookRotation(direction);
            transform.DORotateQuaternion(rotation, 0.2f).SetEase(Ease.InQuint);
            _nowState = _Attack;
            _Animancer.Play(_Attack);
        }

        /// <summary>
        /// Replays the last clip that was started, such as attack after a hit animation.
        /// </summary>
        private void ResumeState()
        {
            if (_nowState != null)
            {
                _Animancer.Play(_nowState);
            }
        }

        public async UniTask DeathAsync(DamageMessage msg)
        {
            // dir points away from the source, so its negation faces the enemy toward it. With the
            // enemy at the origin and the source at (2,1,0), dir becomes (-2,0,0) and forward
            // becomes (1,0,0).
            var dir = transform.position - msg.damageSource;
            dir.y = 0;
            transform.forward = -dir.normalized;
            // Shrinking waits for the death clip to finish. OnEnable later restores the scale.
            await _Animancer.Play(_Dead);
            await transform.DOScale(Vector3.zero, 0.5f).AsyncWaitForCompletion();
        }
    }
}
