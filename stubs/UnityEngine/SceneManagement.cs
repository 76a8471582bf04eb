// Stand-in for UnityEngine.SceneManagement: a load unloads what DontDestroyOnLoad does not keep
// and builds the named scene with the builder the host added, in the next frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Loop.RequestScene(sceneName, op);
            return op;
        }
    }
}
