/*
 * Shows or hides the loading panel by setting its active state. Nothing else is kept.
 */
using UnityEngine;

namespace PelbeVik {
    public class LoadingView : Singleton<LoadingView>
    {
        [SerializeField] private GameObject _panel;

        public void showLoading() {
            _panel.SetActive(true);
        }

        public void closeLoading() {
            _panel.SetActive(false);
        }
    }
}
