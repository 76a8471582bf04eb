/*
 * Scene controller that, unless isAdvDebug is set, loads the header and footer prefabs through
 * ResourceUtils one after the other and then closes the loading view. The parent objects and debug
 * prefab are Inspector fields; the life-cycle handlers do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

public class GameScene : MonoBehaviour {
    //共通コンポーネント設置先
    public GameObject rootParent;
    public GameObject globalParent;
    public GameObject popUpParent;
    /// <summary>
    /// デバッグ用Prefab
    /// </summary>
    public AssetReferenceGameObject debugPre;

    public AssetReferenceGameObject headerPre;
    public AssetReferenceGameObject footerPre;

    private GameObject debugObj;

	public bool isAdvDebug = false;

	/// <summary>
	/// Returning IEnumerator makes Unity run Start as a coroutine, so it can yield while each
	/// prefab loads.
	/// </summary>
	IEnumerator Start() {
		// In ADV debug mode the coroutine ends at once, so nothing loads and the loading view is
		// not closed here.
		if (isAdvDebug) {
			yield break;
		}

		GameObject header = null;
		GameObject footer = null;

		yield return ResourceUtils.getResourceFromGameObjectReference(headerPre, (prefab) => {
			header = prefab;
		});

		yield return ResourceUtils.getResourceFromGameObjectReference(footerPre, (prefab) => {
			footer = prefab;
		});

		// Reached only after both load calls have been yielded on.
		PelbeVik.Singleton<PelbeVik.LoadingView>.Instance.closeLoading();
	}

	

	/// ------------------------------------------
	/// Life Cycle
	/// ------------------------------------------
    public void onShown(){
    }
   
	// アプリケーション一時停止中.
    private void OnApplicationPause(bool pauseStatus){

    }

	// アプリケーションにフォーカスが戻るとき.
    void OnApplicationFocus(bool hasFocus){

    }
    
    
}
