/*
 * Holds the current root Setting plus a window number and event id; setValue raises ChangeEvent
 * only when given a different Setting reference.
 */
using UnityEngine.Events;
using UnityEngine;
using static ViewRootConfig;

public class NowRootVariable {
    [SerializeField]
    private Setting initialValue;
    private Setting runtimeValue;

    public UnityEvent ChangeEvent;

    public Setting Value {
        get { return runtimeValue; }
    }

    /// <summary>
    /// 値を設定する。
    /// </summary>
    public void setValue(Setting value) {
        if (runtimeValue != value) {
            this.runtimeValue = value;
            ChangeEvent?.Invoke();
        }
    }

    public int WindowValue { get; set; }
    public string EventIdValue { get; set; }
}
