/*
 * Base for windows a BaseRoot opens: Initialize stores the root, then calls SetData before
 * CreateWindow, so subclasses read their data before building, and the base CreateWindow just
 * activates the object. BaseWindow<T> adds a typed Parameter and a SaveData held on the transition
 * data.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour {
    // 現在開いているルート
    protected BaseRoot root;

    /// <summary>
    /// ウィンドウの初期設定
    /// </summary>
    public void Initialize(BaseRoot baseRoot) {
        Debug.Log("Initialize....");
        root = baseRoot;
        // データの受け取り
        SetData();
        // ウィンドウ作成
        CreateWindow();
    }

    public virtual void setSaveData(object saveData) {
    }

    /// <summary>
    /// データセッティング、継承先ではこちらをオーバーライド。
    /// </summary>
    protected virtual void SetData() {
    }

    public virtual void CreateWindow() {
        gameObject.SetActive(true);
    }

    public virtual void UpdateWindow() {}

    public virtual void CleanUp() {
    }

    public bool autoCloseLoading = true;
}

public class BaseWindow<T> : BaseWindow where T : class, new() {
    public T Parameter { protected get; set; }

    public T SaveData {
        get {
            TransitionData data = PelbeVik.Singleton<ViewController>.Instance.GetTransitionData();
            // Save data is created as a new T on first read and kept on the transition data; the
            // cast below throws if another type is stored there.
            if (data.saveData == null) {
                data.saveData = new T();
            }
            return (T)data.saveData;
        }
    }

    /// <summary>
    /// Restored save data arrives as Parameter; a value that is not a T is ignored.
    /// </summary>
    public override void setSaveData(object saveData) {
        T data = saveData as T;
        if (data != null) {
            Parameter = data;
        }
    }
}
