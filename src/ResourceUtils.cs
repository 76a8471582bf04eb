using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;

public static class ResourceUtils
{
    /// <summary>
    /// Coroutine: loads the addressable prefab and hands it to onLoaded.
    /// </summary>
    public static IEnumerator getResourceFromGameObjectReference(AssetReferenceGameObject reference, Action<GameObject> onLoaded)
    {
        var handle = reference.LoadAssetAsync();
        yield return handle;
        onLoaded(handle.Result);
    }
}
