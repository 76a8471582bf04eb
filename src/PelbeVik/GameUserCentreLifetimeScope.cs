/*
 * VContainer scope that registers the serialized GameUserCentre and a scoped
 * GameUserCentrePresenter entry point, which receives that instance through its constructor.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace PelbeVik {
    public class GameUserCentreLifetimeScope : LifetimeScope
    {
        [SerializeField]
        private GameUserCentre _inst;


        protected override void Configure(IContainerBuilder builder)
        {
            builder.RegisterInstance(_inst);
            builder.RegisterEntryPoint<GameUserCentrePresenter>(Lifetime.Scoped);
        }
    }
}
