using Cysharp.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace PelbeVik {
    public class TransitionManager : SingletonClass<TransitionManager>
    {
        /// <summary>
        /// The loading view covers the screen while the scene loads.
        /// </summary>
        public async UniTask LoadSceneWithFade(string sceneName) {
            LoadingView.Instance.showLoading();
            await SceneManager.LoadSceneAsync(sceneName);
            LoadingView.Instance.closeLoading();
        }
    }
}
