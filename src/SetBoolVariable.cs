/*
 * After Init, every enabling of the view invokes onEnableEvent with variable's current value.
 */
using R3;
using R3.Triggers;
using UnityEngine;
using UnityEngine.Events;

public class SetBoolVariable
{
    public ReactiveProperty<bool> variable = new ReactiveProperty<bool>();

    public UnityEvent<bool> onEnableEvent;

    public void Init(GameObject view)
    {
        view.OnEnableAsObservable().Subscribe(_ => { 
            onEnableEvent.Invoke(variable.Value);
        });
    }
}
