/*
 * Component that keeps a reference to its BaseWindow, given through the constructor or SetWindow.
 */
using UnityEngine;

public class WindowComponent : MonoBehaviour {
    protected BaseWindow window;
    
    public WindowComponent() {}
    public WindowComponent(BaseWindow win) {
        window = win;
    }

    public void SetWindow(BaseWindow win) {
        window = win;
    }
}
