using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace PelbeVik {
    public class GameOverLifetimeScope : LifetimeScope
    {
        [SerializeField]
        private GameOverView _view;

        /// <summary>
        /// Injects the game-over panel's GameOverView and runs GameOverPresenter for this scope's lifetime.
        /// </summary>
        protected override void Configure(IContainerBuilder builder)
        {
            builder.RegisterInstance(_view);
            builder.RegisterEntryPoint<GameOverPresenter>(Lifetime.Scoped);
        }
    }
}
