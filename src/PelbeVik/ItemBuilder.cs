/*
 * Spawns pooled items above the ActiveField in timed waves while the builder GameObject is active,
 * following the same loop as the enemy builder. Each enable creates the pool once, spawns the
 * first batch, waits ShootStartTime and starts SetupBuilder; each disable cancels that loop and
 * replaces _thisCts. Pool callbacks keep _objList and GameSystem.IsItemHas in step so other code
 * can tell whether items remain.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Pool;
using Cysharp.Threading.Tasks;
using R3;

namespace PelbeVik {
    public class ItemBuilder : Singleton<ItemBuilder>
    {
        public int firstBuild;
        public ItemBase Prefab;

        public ObjectPool<ItemBase> ObjPools;

        public GameObject ActiveField;

        public int DefaultPoolCount = 3;
        public int MaxPoolCount = 5;

        public float randomRadius = 3f;
        public int MaxEnemyCount = 3;

        public float ShootCdTime;
        public float ShootStartTime;
        public float ShootWaveCDTime;

        public bool IsTargetPlayer;
        private System.IDisposable waveShootDisp;
        public int ShootTimesOneWave = 4;

        private int doTimes;
        private CancellationTokenSource _thisCts = new CancellationTokenSource();
        private List<ItemBase> _objList = new List<ItemBase>();

        void Start() {
            // Subscribing reports the current value at once, so the builder is active only while
            // the player is outside the item area.
            GameSystem.Instance.IsInItemArea.Subscribe(v => gameObject.SetActive(!v)).AddTo(this);
        }

        private void OnEnable() {

            if(ObjPools == null) {
                ObjPools = new ObjectPool<ItemBase>(
                () => {
                    return Instantiate(Prefab,transform,ActiveField);
                },
                target => {
                    _objList.Add(target);
                    GameSystem.Instance.IsItemHas.Value = true;
                },
                target => {
                    _objList.Remove(target);
                    target.gameObject.SetActive(false);
                    if(_objList.Count == 0) {
                        GameSystem.Instance.IsItemHas.Value = false;
                    }
                },
                target => { Destroy(target.gameObject);}, true,
                DefaultPoolCount, MaxPoolCount);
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
            // There is no ready wait and no first-build flag, so firstBuild items spawn on every
            // enable.
            for(var i = 0;i < firstBuild;i++) {
                SpawnObject();
            }
            await TimeManager.Instance.Delay(ShootStartTime, _thisCts.Token);
            SetupBuilder().Forget();
        }

         public void Clear() {
            // Copied first because each Release removes the item from _objList.
            foreach(var c in new List<ItemBase>(_objList)) {
                ObjPools.Release(c);
            }
            // Deactivating cancels the spawn loop in OnDisable.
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
                    // MaxEnemyCount caps the live item count, and it is checked only before each
                    // wave.
                    await UniTask.WaitUntil(
                        () => { return _objList.Count < MaxEnemyCount; },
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
                        PlayerLoopTiming.Update,_thisCts.Token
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


       public virtual ItemBase SpawnObject() {
           var obj = ObjPools.Get();
            // 位置、
            obj.transform.SetParent(ActiveField.transform);
            // Items appear around the ActiveField centre, 3 units above it, offset by up to
            // randomRadius on x and z.
            obj.transform.position = ActiveField.transform.position + new Vector3(Random.Range(-randomRadius,randomRadius), 3,  Random.Range(-randomRadius, randomRadius));
            obj.transform.localScale = Vector3.one;
            // A value above 0.25 gives type 0, so about three quarters of items are type 0 and the
            // rest type 1.
            obj.itemType = Random.Range(0f,1f) > 0.25f ? 0 : 1;
            obj.gameObject.SetActive(true);

            if (obj == null)
            {
                Debug.LogWarning("EnemyBuilder pool [" + name + "] is bomb!!!!!!:");
                return null;
            }
             return obj;
       }

       /// <summary>
       /// Counts items taken from the pool and not yet released.
       /// </summary>
       internal int GetCount()
       {
            return _objList.Count;
       }
    }
}
