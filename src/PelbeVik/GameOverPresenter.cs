/*
 * VContainer entry point that receives the GameOverView through its constructor and only logs its
 * construction, start and disposal.
 */
using System;
using UnityEngine;
using VContainer.Unity;

namespace PelbeVik {

    public class GameOverPresenter : IDisposable, IStartable
    {
        private GameOverView _view;

        public GameOverPresenter(GameOverView view)
        {
            _view = view;
            Debug.Log("GameOverView struct....");
        }

        public void Dispose()
        {
             Debug.Log("GameOverView end....");
        }

        // Called after constructor
        public void Start()
        {
            Debug.Log("GameOverView start....");
        }

    }
}
