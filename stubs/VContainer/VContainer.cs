// Stand-in for VContainer: a LifetimeScope builds its container on Awake from Configure;
// registered instances are injected into the entry points' constructors, IStartable.Start runs
// before the next Update, and the entry points are disposed with the scope.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using VContainer.Unity;

namespace VContainer
{
    public enum Lifetime { Transient, Singleton, Scoped }

    public interface IContainerBuilder
    {
        void RegisterInstance<T>(T instance);
        void RegisterEntryPoint<T>(Lifetime lifetime);
    }
}

namespace VContainer.Unity
{
    public interface IStartable
    {
        void Start();
    }

    public class LifetimeScope : MonoBehaviour, IContainerBuilder
    {
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        private readonly List<Type> entryPoints = new List<Type>();
        private readonly List<object> built = new List<object>();

        protected virtual void Configure(IContainerBuilder builder) { }

        void IContainerBuilder.RegisterInstance<T>(T instance) => instances[typeof(T)] = instance;
        void IContainerBuilder.RegisterEntryPoint<T>(Lifetime lifetime) => entryPoints.Add(typeof(T));

        protected virtual void Awake()
        {
            Configure(this);
            foreach (var type in entryPoints)
            {
                var ctor = type.GetConstructors().Single();
                var entry = ctor.Invoke(ctor.GetParameters().Select(p => instances[p.ParameterType]).ToArray());
                built.Add(entry);
                if (entry is IStartable startable) SynchronizationContext.Current.Post(_ => { if (this) startable.Start(); }, null);
            }
        }

        protected virtual void OnDestroy()
        {
            foreach (var entry in built.OfType<IDisposable>()) entry.Dispose();
        }
    }
}
