/*
 * VContainer scope that registers the serialized HomeView and a scoped HomePresenter entry point
 * that is built with it.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace PelbeVik {
    public class HomeLifetimeScope : LifetimeScope
    {
        [SerializeField]

        private HomeView _view;

        protected override void Configure(IContainerBuilder builder)
        {
            builder.RegisterInstance(_view);
            builder.RegisterEntryPoint<HomePresenter>(Lifetime.Scoped);
        }
    }
}
