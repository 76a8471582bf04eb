/*
 * Spawns pooled enemies around random birth points in timed waves while the builder GameObject is
 * active. Each enable creates the pool once and starts Setup, which waits for GameSystem.isReady
 * to be false, places the first batch once, then starts the SetupBuilder wave loop. Pool get and
 * release callbacks keep _enemyList and GameSystem.IsEnemyHas in step, and disabling cancels every
 * pending wait through _thisCts. Character level changes reach UpdateLevel, which raises the enemy
 * cap, shortens the wave pause and makes later spawns larger and tougher.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Pool;
using Cysharp.Threading.Tasks;
using R3;

namespace PelbeVik {
    public class EnemyBuilder : Singleton<EnemyBuilder>
    {
        public int MaxPoolCount = 50;
        public float randomRadius = 3f;
        public int MaxEnemyCount = 20;
        public DeEnemyController Prefab;
        public ObjectPool<DeEnemyController> ObjPools;

        public GameObject ActiveField;
        public int firstBuild = 4;   // 最初の数
        public float ShootCdTime;
        public float ShootStartTime;
        public float ShootWaveCDTime;
        public int ShootTimesOneWave = 4;

        public bool IsTargetPlayer;

        private System.IDisposable waveShootDisp;
        private int doTimes;
        private CancellationTokenSource _thisCts = new CancellationTokenSource();
        private List<DeEnemyController> _enemyList = new List<DeEnemyController>();

        private int _nowEnemyLevel = 1;
        // 出現場所
        public List<GameObject> BornPoints;
        private bool isFirstBuild;

        private float _srcShootWaveCDTime;
        void Start() {

            // Saved before the level subscription below, because subscribing reports the current
            // level at once and UpdateLevel scales this base value rather than an already
            // shortened one.
            _srcShootWaveCDTime = ShootWaveCDTime;
            // The builder runs only while the player is outside the enemy area; deactivating it
            // triggers OnDisable and stops the spawn loop.
            GameSystem.Instance.IsInEnemyArea.Subscribe(v => gameObject.SetActive(!v)).AddTo(this);
            // 敵のレベルはキャラのレベルに合わせる
            Character.Instance.Level.Subscribe(UpdateLevel).AddTo(this);
        }

        private void OnEnable() {

            if(ObjPools == null) {
                ObjPools = new ObjectPool<DeEnemyController>(
                () => {
                    return Instantiate(Prefab,transform,ActiveField);
                },
                target => {
                    _enemyList.Add(target);
                    GameSystem.Instance.IsEnemyHas.Value = true;
                },
                target => {
                    _enemyList.Remove(target);
                    target.gameObject.SetActive(false);
                    if(_enemyList.Count == 0) {
                        GameSystem.Instance.IsEnemyHas.Value = false;
                    }
                },
                target => { Destroy(target.gameObject);}, true, 40, 50);
            }
            Setup().Forget();
        }

        private void OnDisable() {
            // Cancels the waiting loop and its wave, so that OnEnable starts the only one.
            waveShootDisp?.Dispose();
            doTimes = 0;
            _thisCts.Cancel();
            _thisCts.Dispose();
            _thisCts = new CancellationTokenSource();
        }

        public virtual async UniTask Setup() {
            await UniTask.WaitUntil(() => {
                return !GameSystem.Instance.isReady;
            }, PlayerLoopTiming.FixedUpdate, _thisCts.Token);
            // isFirstBuild is never cleared, so the starting batch appears on the first enable
            // only, not after a re-enable.
            if(!isFirstBuild) {
                for(var i = 0; i < firstBuild; i++) {
                    SpawnObject();
                }
                isFirstBuild = true;
            }
            await TimeManager.Instance.Delay(ShootStartTime, _thisCts.Token);
            // Not awaited, so Setup returns while the wave loop runs until the token is cancelled
            // or the object is inactive.
            SetupBuilder().Forget();

        }

        public void Clear() {
            // Iterates a copy because each Release removes the enemy from _enemyList through the
            // pool callback.
            foreach(var c in new List<DeEnemyController>(_enemyList)) {
                ObjPools.Release(c);
            }
            gameObject.SetActive(false);
        }

        public async UniTask SetupBuilder() {
            try
            {
                while (true)
                {
                    if(!gameObject.activeSelf) {
                        break;
                    }
                    // The cap is checked only before a wave, and the whole wave still spawns: with
                    // 19 of 20 alive and four spawns per wave, the count reaches 23.
                    await UniTask.WaitUntil(
                        () => { return _enemyList.Count < MaxEnemyCount; },
                        PlayerLoopTiming.Update, _thisCts.Token
                    );
                    waveShootDisp = TimeManager.Instance.RunFixedUpdateAct(()=>{
                        // OnDisable disposes the wave and cancels the wait below; forcing doTimes to
                        // the wave size is kept as a fallback.
                        if(!gameObject.activeSelf) {
                            doTimes = ShootTimesOneWave;
                            waveShootDisp.Dispose();
                            return;
                        }
                        SpawnObject();
                        doTimes++;
                    }, gameObject, ShootCdTime,0,ShootTimesOneWave);
                    await UniTask.WaitUntil(
                        () => { return doTimes == ShootTimesOneWave; },
                        PlayerLoopTiming.FixedUpdate,_thisCts.Token
                    );
                    waveShootDisp.Dispose();
                    doTimes = 0;
                    await TimeManager.Instance.Delay(ShootWaveCDTime, _thisCts.Token);
                }
            }
            catch (System.OperationCanceledException e)
            {
                Debug.Log("EnemyBuilder  " + gameObject.name + " キャンセル......");
            }
        }

       public virtual DeEnemyController SpawnObject() {
            var obj = ObjPools.Get();
            // ランダムで場所からスポーンする
            var randomBorn = Random.Range(0,BornPoints.Count);
            var bornPos = BornPoints[randomBorn].transform.position;
            obj.transform.SetParent(ActiveField.transform);
            obj.transform.position = bornPos + new Vector3(Random.Range(-randomRadius,randomRadius), 0,  Random.Range(-randomRadius, randomRadius));
            // Level 1 gives scale 1.0 and level 3 gives 1.2; NervousValue uses the same formula.
            obj.transform.localScale = Vector3.one * (1f + _nowEnemyLevel * 0.1f - 0.1f);

            obj.gameObject.SetActive(true);

            obj.NervousValue = 1f + _nowEnemyLevel * 0.1f - 0.1f;
            // Integer truncation: levels 1 and 2 give 2 hit points, level 3 gives 3, level 5 gives
            // 4.
            obj.GetComponent<DeDamageable>().maxHitPoints = 2 + (int)(_nowEnemyLevel * 0.4f);

            if (obj == null)
            {
                Debug.LogWarning("EnemyBuilder pool [" + name + "] is bomb!!!!!!:");
                return null;
            }
             return obj;
       }

        internal void UpdateLevel(int v)
        {
            // Only a rising level applies; level 2 allows 21 enemies and level 3 allows 27.
            if(v <= _nowEnemyLevel) {
                return;
            }
            _nowEnemyLevel = v;
            MaxEnemyCount = 10 + _nowEnemyLevel*6 - 1;
            // Levels 2 to 5 give a factor of 0.7, 0.5, 0.3 and 0.1.
            ShootWaveCDTime = _srcShootWaveCDTime * (1 -_nowEnemyLevel /5f+0.1f);
        }
    }
}
