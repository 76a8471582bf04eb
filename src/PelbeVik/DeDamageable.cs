/*
 * Holds a unit's hit points and reports each hit or death through OnDamage. The current value
 * starts at the maximum in Awake.
 */
using R3;
using UnityEngine;

namespace PelbeVik {
    /// <summary>
    /// Hit points of a unit; damage after death is ignored.
    /// </summary>
    public class DeDamageable : MonoBehaviour
    {
        [SerializeField] private int _maxHitPoints = 3;
        public int AttackValue = 1;
        public ReactiveProperty<int> currentHitPoints = new ReactiveProperty<int>();
        public readonly Subject<DamageMessage> OnDamage = new Subject<DamageMessage>();

        /// <summary>
        /// Setting it refills the hit points.
        /// </summary>
        public int maxHitPoints {
            get { return _maxHitPoints; }
            set {
                // Assigning the maximum also refills the current hit points. A value set only
                // through serialization takes effect in Awake instead.
                _maxHitPoints = value;
                currentHitPoints.Value = value;
            }
        }

        void Awake() {
            currentHitPoints.Value = _maxHitPoints;
        }

        public void ApplyDamage(DamageMessage msg) {
            // Once at zero or below, further damage is dropped and no message is sent.
            if(currentHitPoints.Value <= 0) {
                return;
            }
            currentHitPoints.Value -= msg.amount;
            // For example, with 2 hit points, a 1-point hit leaves 1 and reports HIT, and a second
            // leaves 0 and reports DEAD. A 3-point hit on 1 hit point leaves −2 and reports DEAD.
            msg.msgType = currentHitPoints.Value <= 0 ? DamageMessage.DMTYPE.DEAD : DamageMessage.DMTYPE.HIT;
            OnDamage.OnNext(msg);
        }
    }
}
