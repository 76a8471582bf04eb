/*
 * Holds the movement data that a character's brain writes and its states read. The movement
 * direction is clamped to length 1, and the speed values are plain stored numbers.
 */
using System;
using UnityEngine;

#region GameKit

namespace PelbeVik
{
    /// <summary>Common parameters that most character states need.</summary>
    [Serializable]
    public class CharacterParameters
    {
        /************************************************************************************************************************/

        [SerializeField] private Vector3 _MovementDirection;

        public Vector3 MovementDirection
        {
            get => _MovementDirection;
            // A longer input such as (3, 0, 4) is stored as (0.6, 0, 0.8); vectors of length 1 or
            // less are kept as they are.
            set => _MovementDirection = Vector3.ClampMagnitude(value, 1);
        }

        /************************************************************************************************************************/

        public float ForwardSpeed { get; set; }

        public float DesiredForwardSpeed { get; set; }
        public float VerticalSpeed { get; set; }
    }
}

#endregion
