/*
 * Each frame the enemy walks on the ground plane toward the brain until it is within attack range.
 * It then registers as an attacker and plays its attack once. A DEAD message from its DeDamageable
 * starts the death sequence, which ends with the experience award and the return to the pool.
 */
using Cysharp.Threading.Tasks;
using R3;
using UnityEngine;

namespace PelbeVik {
    /// <summary>
    /// Walks to the brain and attacks it once in range; on death it leaves the brain, gives the
    /// character experience and goes back to EnemyBuilder's pool.
    /// </summary>
    public class DeEnemyController : MonoBehaviour
    {
        public float NervousValue = 1f;
        [SerializeField] private float _speed = 2f;
        [SerializeField] private float _attackRange = 1.5f;
        [SerializeField] private EnemyBehavior _behavior;
        [SerializeField] private DeDamageable _damageable;

        private bool _isAttacking;

        void Awake() {
            // AddTo ties the subscription to this component, so it ends when the enemy is
            // destroyed.
            _damageable.OnDamage.Subscribe(msg => {
                if(msg.msgType == DamageMessage.DMTYPE.DEAD) {
                    DieAsync(msg).Forget();
                }
            }).AddTo(this);
        }

        private void OnEnable() {
            // Reset on every enable because pooled enemies are reused.
            _isAttacking = false;
            _behavior.PlayMove();
        }

        void Update() {
            if(_isAttacking || _damageable.currentHitPoints.Value <= 0) {
                return;
            }
            var brain = BrainCentre.Instance;
            var dir = brain.transform.position - transform.position;
            // Height is ignored, so only the horizontal distance decides the range.
            dir.y = 0;
            if(dir.magnitude <= _attackRange) {
                // 脳に着いたら攻撃する
                _isAttacking = true;
                // After this, Update returns early, so the enemy stays in place and registers only
                // once per enable.
                brain.AddAttacker(this);
                _behavior.PlayAttack();
                return;
            }
            transform.forward = dir;
            // At speed 1.5, the enemy closes 1.5 units a second.
            transform.position += dir.normalized * _speed * Time.deltaTime;
        }

        private async UniTask DieAsync(DamageMessage msg) {
            // Removed before the death animation, so the brain's level recovers at once.
            BrainCentre.Instance.RemoveAttacker(this);
            await _behavior.DeathAsync(msg);
            // シーンごと消された時は何もしない
            if(this == null) {
                return;
            }
            Character.Instance.AddExp(_damageable.maxHitPoints);
            // ゲームオーバーでプールに戻されたものは戻さない
            if(gameObject.activeSelf) {
                EnemyBuilder.Instance.ObjPools.Release(this);
            }
        }
    }
}
