/*
 * Base for the character's states: each state holds the Character it drives. The nested
 * StateMachine adds a Locomotion reference to a state machine that has a default state.
 */
using Animancer.FSM;
using System;
using UnityEngine;

#region GameKit

namespace PelbeVik
{
    /// <summary>Base for the states of a <see cref="PelbeVik.Character"/>.</summary>
    public abstract class CharacterState : StateBehaviour
    {
        /************************************************************************************************************************/

        [SerializeField] private Character _Character;

        public Character Character => _Character;

        /************************************************************************************************************************/

        /// <summary>The character's state machine, whose default state is <see cref="Locomotion"/>.</summary>
        [Serializable]
        public class StateMachine : StateMachine<CharacterState>.WithDefault
        {
            /// <summary>
            /// Scenes sets this to the same state as the default.
            /// </summary>
            [SerializeField] private CharacterState _Locomotion;

            public CharacterState Locomotion => _Locomotion;
        }

        /************************************************************************************************************************/
    }
}

#endregion
