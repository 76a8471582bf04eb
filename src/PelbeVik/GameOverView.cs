using UnityEngine;

namespace PelbeVik {
    /// <summary>
    /// The view that GameOverPresenter holds.
    /// </summary>
    public class GameOverView : MonoBehaviour
    {
    }
}
