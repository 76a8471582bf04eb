/*
 * Receives input actions as methods named after the actions, each taking an InputValue. Move is a
 * plain field that other code reads every frame, while Jump and Fire are reactive properties so
 * subscribers can react to presses and releases. The pause and colour-change handlers do nothing.
 */
using Animancer;
using UnityEngine;
using UnityEngine.InputSystem;

#region GameKit

namespace PelbeVik
{
    public class CharacterInput : MonoBehaviour
    {
        /// <summary>
        /// "3D Movement/Move"
        /// In local space, where the z axis is the forward/horizontal plane. Normalized movement speed.
        /// </summary>
        [HideInInspector] public Vector2 Move;
        /// <summary>
        /// "3D Movement/Jump".
        /// </summary>
        [HideInInspector]public R3.ReactiveProperty<bool> Jump=new R3.ReactiveProperty<bool>();

        [HideInInspector] public R3.ReactiveProperty<bool> Fire=new R3.ReactiveProperty<bool>();
        public void OnMove(InputValue value)
        {
            Move = value.Get<Vector2>();
        }
        public void OnJump(InputValue value)
        {
            // isPressed is true on press and false on release, so Jump goes back to false when the
            // button is let go.
            Jump.Value = value.isPressed;
        }
        public void OnAttack(InputValue value)
        {
            Fire.Value = value.isPressed;
        }
        public void OnPause(InputValue value)
        {
        }
        public void OnChangeRed(InputValue value)
        {
        }
        public void OnChangeGreen(InputValue value)
        {
        }
        public void OnChangeBlue(InputValue value)
        {
        }
    }
}

#endregion
