/*
 * Keeps a list of the enemies attacking the brain and recomputes the brain's work level from the
 * sum of their NervousValue on every add or remove. Subscribers to BrainWorkLevel see each change.
 * AddScore passes the score on to GameSystem.
 */
using System.Collections.Generic;
using R3;
using UnityEngine;

namespace PelbeVik {
    /// <summary>
    /// The brain that the enemies attack; its work level falls as their NervousValue adds up.
    /// </summary>
    public class BrainCentre : Singleton<BrainCentre>
    {
        // 3 良好, 2 普通, 1 気が散る
        public ReactiveProperty<int> BrainWorkLevel = new ReactiveProperty<int>(3);

        // この合計以上で普通、気が散る
        [SerializeField] private float _normalNervous = 3;
        [SerializeField] private float _distractedNervous = 6;

        private List<DeEnemyController> _attackers = new List<DeEnemyController>();

        public void AddAttacker(DeEnemyController enemy) {
            // A repeated add is ignored, so each enemy counts once.
            if(!_attackers.Contains(enemy)) {
                _attackers.Add(enemy);
            }
            UpdateWorkLevel();
        }

        public void RemoveAttacker(DeEnemyController enemy) {
            _attackers.Remove(enemy);
            UpdateWorkLevel();
        }

        private void UpdateWorkLevel() {
            float nervous = 0;
            foreach(var a in _attackers) {
                nervous += a.NervousValue;
            }
            // With a NervousValue of 1 per enemy, 0 to 2 attackers give level 3, 3 to 5 give 2,
            // and 6 or more give 1.
            BrainWorkLevel.Value = nervous >= _distractedNervous ? 1 : nervous >= _normalNervous ? 2 : 3;
        }

        public void AddScore(int v) {
            GameSystem.Instance.AddScore(v);
        }
    }
}
