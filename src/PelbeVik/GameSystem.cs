/*
 * Holds game-wide state in one shared instance: reactive area and presence flags watched by the
 * builders and HomePresenter, the score, a countdown value and ready and game-over flags.
 */
using R3;

namespace PelbeVik {
    public class GameSystem : SingletonClass<GameSystem>
    {
        public ReactiveProperty<bool> IsInEnemyArea = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> IsInItemArea = new ReactiveProperty<bool>(false);
        public ReactiveProperty<int> Score = new ReactiveProperty<int>(0);
        internal ReactiveProperty<bool> IsItemHas = new ReactiveProperty<bool>(false);
        internal ReactiveProperty<bool> IsEnemyHas = new ReactiveProperty<bool>(false);

        public float CdTime;

        internal bool isReady;
        internal bool isGameOver;

        public void AddScore(int v) {
            Score.Value += v;
        }

        /// <summary>
        /// Leaves isReady, IsItemHas and IsEnemyHas as they are.
        /// </summary>
        public void Reset() {
            Score.Value = 0;
            CdTime = 0;
            IsInEnemyArea.Value = false;
            IsInItemArea.Value = false;
            isGameOver = false;
        }
        internal void AddCountDown(float v) {
            GameSystem.Instance.CdTime += v;
        }
    }
}
