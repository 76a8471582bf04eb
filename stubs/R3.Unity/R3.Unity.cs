// Stand-in for R3's Unity part: AddTo(component) disposes with the object, a Button's clicks and a
// collider's trigger entries and an object's enables as observables (R3 itself is the real package).
using System;
using R3.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace R3
{
    public static class UnityExtensions
    {
        /// <summary>Disposed when the component's object is destroyed, at once if it is already.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component) component.gameObject.disposeOnDestroy.Add(disposable);
            else disposable.Dispose();
            return disposable;
        }

        public static Observable<Unit> OnClickAsObservable(this Button button) => Observable.Create<Unit>(observer =>
        {
            UnityEngine.Events.UnityAction call = () => observer.OnNext(Unit.Default);
            button.onClick.AddListener(call);
            return Disposable.Create(() => button.onClick.RemoveListener(call));
        });
    }
}

namespace R3.Triggers
{
    public class ObservableTriggerEnterTrigger : MonoBehaviour
    {
        internal readonly Subject<Collider> entered = new Subject<Collider>();
        private void OnTriggerEnter(Collider other) => entered.OnNext(other);
    }

    public class ObservableEnableTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> enabledNow = new Subject<Unit>();
        private void OnEnable() => enabledNow.OnNext(Unit.Default);
    }

    public static class ObservableTriggerExtensions
    {
        public static Observable<Collider> OnTriggerEnterAsObservable(this Component component) =>
            (component.GetComponent<ObservableTriggerEnterTrigger>() ?? component.gameObject.AddComponent<ObservableTriggerEnterTrigger>()).entered;

        public static Observable<Unit> OnEnableAsObservable(this GameObject gameObject) =>
            (gameObject.GetComponent<ObservableEnableTrigger>() ?? gameObject.AddComponent<ObservableEnableTrigger>()).enabledNow;
    }
}
