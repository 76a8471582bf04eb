/*
 * Bootstraps the game from one object that survives scene loads: Start sets up save data,
 * configures the MessagePack resolver, awaits the master data load and then moves to the title
 * scene. Instance finds or creates that object, and LoadGameUser and UnLoadGameUser create and
 * destroy the GameUserCentre child it exposes.
 */
using Cysharp.Threading.Tasks;
using MessagePack;
using MessagePack.Resolvers;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PelbeVik {
    public class RootInst : MonoBehaviour
    {
        private static RootInst instance;
        [SerializeField] private GameUserCentre _gamePrefab;
        private GameUserCentre _gameUser;

        public static RootInst Instance {

            get {
                if(instance == null) {
                    // Reuses an instance already in the scene; only when none exists is the
                    // RootInst prefab loaded from Resources and instantiated.
                    instance = FindFirstObjectByType(typeof(RootInst)) as RootInst;
                    if(instance == null) {
                        var prefab = Resources.Load<GameObject>("RootInst");
                         instance = Instantiate(prefab).GetComponent<RootInst>();
                    }
                }
                return instance;
            }
      }

      public GameUserCentre GameUser { get { return _gameUser; } }

      void Awake() {
            // シーンを跨いでオブジェクトを生存させる
            DontDestroyOnLoad(this);
      }

      private void _setupMessagePack()
      {
            // The generated formatter goes ahead of the standard resolver.
            var resolver = CompositeResolver.Create(GeneratedMessagePackResolver.Instance, StandardResolver.Instance);
            MessagePackSerializer.DefaultOptions = MessagePackSerializerOptions.Standard.WithResolver(resolver);
      }

        public async void Start() {
            SingletonClass<SaveCentre>.Instance.Setup();
            Debug.Log("RootGamePresenter start....");

            _setupMessagePack();

            // Master data finishes loading before the title transition, so scenes from the title
            // onward can read the tables.
            await SingletonClass<MasterdataManager>.Instance.Load();

            // Title
            Singleton<ViewController>.Instance.Transition(SceneConst.RootName.TITLE, 0, false, false);
        }
        public void LoadGameUser() {
            // Each call makes a new GameUserCentre under this persistent object and replaces the
            // reference to any earlier one.
            _gameUser = Instantiate(_gamePrefab, transform);
        }
        public void UnLoadGameUser() {
            // Must follow LoadGameUser; _gameUser is null otherwise.
            Destroy(_gameUser.gameObject);
            _gameUser = null;
        }

        private void OnApplicationQuit()
        {
            Application.Quit();
        }




   }
}
