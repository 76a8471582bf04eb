/*
 * VContainer entry point that keeps the injected GameUserCentre and logs when it is constructed,
 * started and disposed.
 */
using System;
using UnityEngine;
using VContainer.Unity;

namespace PelbeVik {

    public class GameUserCentrePresenter : IDisposable, IStartable
    {
        private GameUserCentre _inst;

        public GameUserCentrePresenter(GameUserCentre inst)
        {
            _inst = inst;
            Debug.Log("RootGamePresenter struct....");
        }

        public void Dispose()
        {
             Debug.Log("RootGamePresenter end....");
        }

        // Called after constructor
        public void Start()
        {
            Debug.Log("RootGamePresenter start....");
        }

    }
}
