// Stand-in for Animancer's finite state machine: states that agree to enter and exit, a machine
// with a default state, and an input buffer that retries a state until it is entered or times out.
using System;
using UnityEngine;

namespace Animancer.FSM
{
    public interface IState
    {
        bool CanEnterState { get; }
        bool CanExitState { get; }
        void OnEnterState();
        void OnExitState();
    }

    /// <summary>A state on a component, enabled while it is the current state.</summary>
    public abstract class StateBehaviour : MonoBehaviour, IState
    {
        public virtual bool CanEnterState => true;
        public virtual bool CanExitState => true;
        public virtual void OnEnterState() => enabled = true;
        public virtual void OnExitState() => enabled = false;
    }

    [Serializable]
    public class StateMachine<TState> where TState : class, IState
    {
        public TState CurrentState { get; private set; }

        /// <summary>True if already in the state, else as TryResetState.</summary>
        public bool TrySetState(TState state) => CurrentState == state || TryResetState(state);

        /// <summary>Enters the state, even again, if the current state may exit and the new one may enter.</summary>
        public bool TryResetState(TState state)
        {
            if (CurrentState != null && !CurrentState.CanExitState || !state.CanEnterState) return false;
            ForceSetState(state);
            return true;
        }

        public void ForceSetState(TState state)
        {
            CurrentState?.OnExitState();
            CurrentState = state;
            state?.OnEnterState();
        }

        [Serializable]
        public class WithDefault : StateMachine<TState>
        {
            [SerializeField] private TState _DefaultState;

            /// <summary>Enters the default state once the serialized fields are in place.</summary>
            public virtual void InitializeAfterDeserialize()
            {
                if (_DefaultState != null) ForceSetState(_DefaultState);
            }
        }

        public class InputBuffer
        {
            private readonly StateMachine<TState> stateMachine;
            private TState state;
            private float timeOut;

            public InputBuffer(StateMachine<TState> stateMachine) { this.stateMachine = stateMachine; }

            public void Buffer(TState state, float timeOut) => (this.state, this.timeOut) = (state, timeOut);

            /// <summary>Tries the buffered state; true once it is entered. Clears it when entered or timed out.</summary>
            public bool Update()
            {
                if (state == null) return false;
                if (stateMachine.TryResetState(state))
                {
                    state = null;
                    return true;
                }
                timeOut -= Time.deltaTime;
                if (timeOut < 0) state = null;
                return false;
            }
        }
    }
}
