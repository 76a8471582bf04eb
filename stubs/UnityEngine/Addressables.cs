// Stand-in for Addressables: an asset reference loads the asset that the host added under its key,
// in the next frame; there are no remote catalogs to update.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReferenceGameObject
    {
        [SerializeField] private string m_AssetGUID = "";
        private AssetReferenceGameObject() { }
        public AssetReferenceGameObject(string guid) { m_AssetGUID = guid; }
        public AsyncOperationHandle<GameObject> LoadAssetAsync() => new AsyncOperationHandle<GameObject>(() => Resources.Load<GameObject>(m_AssetGUID));
    }

    public static class Addressables
    {
        public static AsyncOperationHandle<List<string>> CheckForCatalogUpdates(bool autoReleaseHandle = true) =>
            new AsyncOperationHandle<List<string>>(() => new List<string>());
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>Done in the next frame; a coroutine may yield it.</summary>
    public class AsyncOperationHandle<TObject> : IEnumerator
    {
        private Action<AsyncOperationHandle<TObject>> completed;

        internal AsyncOperationHandle(Func<TObject> load) => Loop.Later(() =>
        {
            Result = load();
            IsDone = true;
            completed?.Invoke(this);
        });

        public TObject Result { get; private set; }
        public bool IsDone { get; private set; }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add { if (IsDone) value(this); else completed += value; }
            remove => completed -= value;
        }

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }
}
