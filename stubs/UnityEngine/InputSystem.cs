// Stand-in for UnityEngine.InputSystem: InputValue, and a PlayerInput that sends On<Action> to its
// object as the "Send Messages" behaviour does; the host plays the device.
namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        private readonly object value;
        public InputValue(object value) { this.value = value; }
        public T Get<T>() => (T)value;
        public bool isPressed => value is true;
    }

    public class PlayerInput : MonoBehaviour
    {
        public void Send(string action, object value) => SendMessage("On" + action, new InputValue(value));
    }
}

namespace UnityEngine.InputSystem.HID
{
    /// <summary>Only here so that the namespace exists; the game uses none of it.</summary>
    public class HID { }
}
