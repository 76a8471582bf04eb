/*
 * Holds a root's windows and opens the one whose index is the windowNo in the ViewController's
 * transition data, passing this root through Initialize. An out-of-range windowNo opens nothing
 * and leaves currentWindow unchanged.
 */
using UnityEngine;

public class BaseRoot : MonoBehaviour {
    // 表示するウィンドウ、ウィンドウはInspectorで設定しているのでnullの場合もありうるので注意。
    public BaseWindow[] windows;
    // 表示中のウィンドウ
    private BaseWindow currentWindow;

    public void CleanUp() {
        // windows entries may be null, so empty slots are skipped.
        foreach(BaseWindow w in windows) {
            if (w != null)
                w.CleanUp();
        }
        // プレハブ本体を削除
        Destroy(gameObject);
    }

    protected virtual void Start() {
    }

    public void OpenWindow(bool isBack = false) {
        TransitionData data = PelbeVik.Singleton<ViewController>.Instance.GetTransitionData();
        if(windows.Length > data.windowNo) {
            currentWindow = windows[data.windowNo];
            // When going back, the stored save data reaches the window before Initialize, so
            // SetData can read it; the transition data then drops it.
            if (isBack) {
                currentWindow.setSaveData(data.saveData);
                data.saveData = null;
            }
            currentWindow.Initialize(this);
        }
    }

    public void OpenWindow<T>(T param) where T : class, new() {
        TransitionData data = PelbeVik.Singleton<ViewController>.Instance.GetTransitionData();
        if (windows.Length > data.windowNo) {
            currentWindow = windows[data.windowNo];
            // Parameter is set only when the window's generic type matches T; otherwise Initialize
            // still runs without it.
            BaseWindow<T> window = this.currentWindow as BaseWindow<T>;
            if (window != null) {
                window.Parameter = param;
            }
            currentWindow.Initialize(this);
        }
    }
}
