/*
 * Shows exactly one character from a list and writes the list to a UI Text with the active entry
 * in bold. Awake selects the first character, and Update does nothing, so the selection never
 * changes after that. The text is built in a pooled StringBuilder that is turned into a string at
 * the end.
 */
using Animancer;
using UnityEngine;
using UnityEngine.UI;
#region GameKit

namespace PelbeVik
{
    /// <summary>A simple system to change between different characters.</summary>
    [AddComponentMenu("Animancer/Samples/Game Kit - Character Selector")]
    public class CharacterSelector : MonoBehaviour
    {
        /************************************************************************************************************************/

        [SerializeField] private Text _Text;
        [SerializeField] private GameObject[] _Characters;

        /************************************************************************************************************************/

        protected virtual void Awake()
        {
            SelectCharacter(0);
        }

        protected virtual void Update()
        {
        }

        /************************************************************************************************************************/

        private void SelectCharacter(int index)
        {
            var text = StringBuilderPool.Instance.Acquire();

            for (int i = 0; i < _Characters.Length; i++)
            {
                // An index outside the array deactivates every character and bolds no entry.
                var isSelected = i == index;

                _Characters[i].SetActive(isSelected);

                // A line break goes before each entry except the first, so the text has no
                // trailing newline.
                if (i > 0)
                    text.AppendLine();

                if (isSelected)
                    text.Append("<b>");

                // Entries are numbered from 1. With characters A and B and index 0 the text is
                // "<b>1 = A</b>" then "2 = B" on the next line.
                text.Append(1 + i).Append(" = ").Append(_Characters[i].name);

                if (isSelected)
                    text.Append("</b>");
            }

            _Text.text = text.ReleaseToString();
        }

        /************************************************************************************************************************/
    }
}

#endregion
