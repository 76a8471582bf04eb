/*
 * Connects HomeView to the game state: Start shows the ready screen and then pushes score, level,
 * brain status and item and enemy tips into the view as they change. When the timer reports time
 * over, ShowGameOver stores a new best score, clears both builders, stops the timer and shows the
 * result. Each subscription is tied to the view with AddTo.
 */
using System;
using R3;
using UnityEngine;
using VContainer.Unity;

namespace PelbeVik {

    public class HomePresenter : IDisposable, IStartable
    {
        private HomeView _view;

        public HomePresenter(HomeView view)
        {
            _view = view;
        }

        public void Dispose()
        {

        }

        // Called after constructor
        public void Start()
        {
            _view.showReady();
            GameSystem.Instance.Score.Subscribe(s => {
                _view.SetScore(s);
            }).AddTo(_view);

            Character.Instance.Level.Subscribe(s => {
                _view.SetLevel(s);
            }).AddTo(_view);

             BrainCentre.Instance.BrainWorkLevel.Subscribe(s => {
                _view.SetBrainStatus(s);
            }).AddTo(_view);

            _view._timeCounter.isTimeOver.Subscribe(v => {
                if(v) {
                    ShowGameOver();
                }
            }).AddTo(_view);

            // アイテムを撮るとき
            GameSystem.Instance.IsItemHas.Subscribe(s => {
                _view.ShowItemTip(s);
            }).AddTo(_view);


            // 敵を残す時
            GameSystem.Instance.IsEnemyHas.Subscribe(has => {
                // R3 reactive properties notify only on a change of value, so repeated spawns
                // setting true raise this once.
                if(has){
                    _view.ShowEnemyTips(true);
                }else {
                        // 敵なし
                    if(!GameSystem.Instance.isReady && !GameSystem.Instance.isGameOver) {
                        // まだ回収できていない
                        if(GameSystem.Instance.IsInEnemyArea.Value) {
                            _view.ShowEnemyTips(false);
                        }
                    }
                }
            }).AddTo(_view);
        }

        public void ShowGameOver() {
            var newScore = GameSystem.Instance.Score.Value;
            var bestScore = SaveCentre.Instance.BestScore;
            var isNewBEST = false;
            // Strictly greater, so equalling the best score is not a new best and writes nothing.
            if( newScore > bestScore) {
               isNewBEST = true;
               bestScore = newScore;
               SaveCentre.Instance.WriteBestScore(newScore);
            }
            // Clear releases every object and deactivates both builders; the release that empties
            // the enemy list raises IsEnemyHas before isGameOver is set below.
            EnemyBuilder.Instance.Clear();
            ItemBuilder.Instance.Clear();
            _view._timeCounter.Stop();
             _view.ShowGameOver(newScore,bestScore,isNewBEST);
             GameSystem.Instance.isGameOver = true;
        }
    }
}
