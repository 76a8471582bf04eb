/*
 * Manages screen navigation: a root prefab is instantiated under _rootBase and opens one of its
 * windows, _currentParam names the screen shown, and a stack holds earlier screens. Cross-root
 * moves clean up the current root and build a new one, while moves inside a root hide the current
 * window and open another. SaveParameter runs before each forward move so _currentParam already
 * names the destination, and heading to the screen on top of the stack pops it instead of pushing.
 * _isLoading makes generic Transition and HistoryBack ignore calls while a generic root load is
 * awaited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;
using PelbeVik;
using TMPro;
using UnityEngine.UI;
using UnityEngine.InputSystem.HID;
using UnityEngine.AddressableAssets;


/// <summary>
/// A screen address, made of a root and a window index, used both for the current screen and for
/// each history entry.
/// </summary>
public class TransitionData
{
    public SceneConst.RootName rootName;
    public int windowNo;

    // 汎用パラメータ。呼び出し先で型指定して使う
    public object saveData;

    public TransitionData(SceneConst.RootName rootName, int windowNo)
    {
        this.rootName = rootName;
        this.windowNo = windowNo;
    }
}

public class ViewController : Singleton<ViewController>
{
    public ViewRootConfig rootConfig;

    [SerializeField]
    private Transform _rootBase;
    protected BaseRoot _currentRoot;

    /// <summary>
    /// 現在の画面のパラメータ
    /// </summary>
    protected TransitionData _currentParam;

    /// <summary>
    /// Set by generic Transition and HistoryBack and cleared once a root has opened, a window
    /// switch starts or the request is dropped, so taps during a root load are ignored.
    /// </summary>
    private bool _isLoading = false;

    

    public NowRootVariable nowRoot = new NowRootVariable();


    // 遷移履歴
    protected Stack<TransitionData> _stack = new Stack<TransitionData>();

    /// <summary>
    /// シーン遷移
    /// </summary>
    /// <param name="rootName"></param>
    /// <param name="windowNo"></param>
    /// <param name="isStack">履歴に保存するか</param>
    /// <param name="force">確認ポップアップで確認押した後に、同じ遷移をする場合にTrueにする</param>
    public void Transition(SceneConst.RootName rootName, int windowNo, bool isStack, bool force = false)
    {
        // 次の画面の情報を先に保存しておく(読み込み中に連続でボタンを押した場合の対策)
        SaveParameter(rootName, windowNo, isStack);         
        // Always rebuilds the root, even within the same root, and neither checks nor sets
        // _isLoading.
        TransitionRoot(rootName);
    }


    /// <summary>
    /// ウィンドウだけの遷移(Rootをまたがない遷移)
    /// </summary>
    /// <param name="isBack"></param>
    private void TransitionWindow(bool isBack = false)
    {
        // Reads the window index that SaveParameter or HistoryBack has just stored, so it must run
        // after them.
        nowRoot.WindowValue = _currentParam.windowNo;
        _currentRoot.OpenWindow(isBack);
    }

    /// <summary>
    /// Rootを含めて画面遷移(Rootをまたいだ遷移)
    /// </summary>
    /// <param name="isBack"></param>
    private async void TransitionRoot(SceneConst.RootName rootName,bool isBack = false) {

        // Unload処理
        ClearInMemory();

        MstViewRoot_MMItem rootData = MstViewRootModel.GetRecordBy((int)rootName);

        // Prefab準備
        var rootSetting = rootConfig.getRootSetting(rootName);
        BaseRoot prefab = UnityEngine.Object.Instantiate(rootSetting.prefab, _rootBase);



        // 次のRootに遷移
        nowRoot.setValue(rootSetting);

        // Relies on the caller having already stored the destination in _currentParam.
        nowRoot.WindowValue = _currentParam.windowNo;
        _currentRoot = prefab;

        

        _currentRoot.OpenWindow(isBack);

        // 入力出来るようにする
        _isLoading = false;

        await UniTask.Yield(PlayerLoopTiming.LastPostLateUpdate);
    }



    /// <summary>
    /// シーン遷移
    /// </summary>
    public async void Transition<T>(SceneConst.RootName rootName, int windowNo, bool isStack, T param, bool force = false) where T : class, new()
    {
        if (_isLoading)
            return;

        _isLoading = true;

        // HOME画面に移動する時は、履歴をクリアする。
        if (rootName == SceneConst.RootName.HOME)
        {
            // HOME always rebuilds at window 0 with an empty history, ignoring windowNo, isStack,
            // force and param.
            TransitionHome();
            return;
        }

        // トリガー押した場合は、もう一回同じ画面へ遷移
        // 強制遷移フラグが有効な時はスキップ
        if (IsSameCurrentWindow(rootName, windowNo) == true && (force == false))
        {
            _isLoading = false;
            return;
        }

        // Rootが異なる場合、Root全体遷移する
        if (IsSameCurrentRoot(rootName) == false)
        {
            // 次の画面の情報を先に保存しておく(読み込み中に連続でボタンを押した場合の対策)
            SaveParameter(rootName, windowNo, isStack);
            // Awaiting keeps _isLoading set until the new root has opened its window with param.
            await TransitionRoot(rootName, param);
        }
        // 現在のRoot内の遷移(ウィンドウの遷移)
        else
        {
            _isLoading = false;
            // Hides the window that _currentParam still names, so it must run before SaveParameter
            // replaces it.
            SetActiveCurrentWindow(false);
            // 次の画面の情報を先に保存しておく(読み込み中に連続でボタンを押した場合の対策)                
            SaveParameter(rootName, windowNo, isStack);
            TransitionWindow(param);
        }
    }

    /// <summary>
    /// Rootを含めて画面遷移(Rootをまたいだ遷移)
    /// </summary>
    /// <param name="rootName"></param>
    /// <param name="param"></param>
    private async UniTask TransitionRoot<T>(SceneConst.RootName rootName, T param) where T : class, new()
    {
        // The overlay covers the cleanup and the rebuild and closes after the window opens.
        LoadingView.Instance.showLoading();

        // Unload処理
        ClearInMemory();

        // Prefab準備
        var rootSetting = rootConfig.getRootSetting(rootName);
        MstViewRoot_MMItem rootData = MstViewRootModel.GetRecordBy((int)rootName);



        BaseRoot prefab = UnityEngine.Object.Instantiate(rootSetting.prefab, _rootBase);
        // 次のRootに遷移
        nowRoot.setValue(rootSetting);


        nowRoot.WindowValue = _currentParam.windowNo;
        _currentRoot = prefab;

        _currentRoot.OpenWindow(param);

        // 入力出来るようにする
        _isLoading = false;
        LoadingView.Instance.closeLoading();
    }

    /// <summary>
    /// ウィンドウだけの遷移(Rootをまたがない遷移)
    /// </summary>
    /// <param name="parameter"></param>
    private void TransitionWindow<T>(T parameter) where T : class, new()
    {
        nowRoot.WindowValue = _currentParam.windowNo;
        _currentRoot.OpenWindow(parameter);
    }

    private async UniTask checkUpdate()
    {
        var handle = Addressables.CheckForCatalogUpdates();
        handle.Completed += op =>
        {
            var catalogs = op.Result;
            var cnt = catalogs.Count;
        };

        await handle;
    }

    /// <summary>
    /// 一つ前にもどるボタン
    /// </summary>
    public void HistoryBack()
    {
        if (_isLoading)
            return;

        _isLoading = true;

        // An empty history releases the lock and does nothing.
        if (_stack.Count <= 0)
        {
            _isLoading = false;
            return;
        }

        // 戻る1つ前の履歴
        var param = _stack.Pop();

        // 戻る際も、各遷移と同様に無効なシーンならスキップ(一つ戻るを押したら再起動する問題の対応)
        if (IsSameCurrentWindow(param.rootName, param.windowNo) == true)
        {
            _isLoading = false;
            return;
        }

        // Rootをまたぐ遷移の場合
        if (IsSameCurrentRoot(param.rootName) == false)
        {
            // The popped entry becomes current directly, so nothing is pushed and back steps only
            // consume history.
            _currentParam = param;
            TransitionRoot(param.rootName, true);
        }
        // 現在のRoot内の遷移(ウィンドウの遷移)
        else
        {
            _isLoading = false;
            SetActiveCurrentWindow(false);
            _currentParam = param;
            TransitionWindow(true);
        }
    }

    public TransitionData GetTransitionData()
    {
        return _currentParam;
    }

    /// <summary>
    /// Keeps only the bottom, oldest entry; with one entry or none, nothing changes.
    /// </summary>
    public void clearHistories()
    {
        while (_stack.Count > 1)
        {
            _stack.Pop();
        }
    }

   

    /// <summary>
    /// With _currentParam null, the next transition is treated as a new root and pushes no history.
    /// </summary>
    public void clearForTutorial()
    {
        if (_currentRoot != null)
            _currentRoot.CleanUp();

        _currentParam = null;
    }

    private void TransitionHome()
    {
        // Bypasses SaveParameter, so nothing is pushed onto the stack being cleared.
        _currentParam = new TransitionData(SceneConst.RootName.HOME, 0);
        _stack.Clear();
        TransitionRoot(SceneConst.RootName.HOME);
    }

    /// <summary>
    /// メモリから除外する(前に使っていたもの)
    /// </summary>
    private void ClearInMemory()
    {
        if (_currentRoot != null)
            _currentRoot.CleanUp();
    }

    /// <summary>
    /// 読み込み用に1つ前の画面を表示待機状態にする(見えなくする)
    /// </summary>
    /// <param name="isActive"></param>
    private void SetActiveCurrentWindow(bool isActive)
    {
        // Needs both _currentRoot and _currentParam set, and windowNo within the root's windows.
        _currentRoot.windows[_currentParam.windowNo].gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Rootが同じか
    /// True Rootが同じ
    /// False Rootが異なる
    /// </summary>
    /// <returns></returns>
    private bool IsSameCurrentRoot(SceneConst.RootName rootName)
    {
        // With no current screen, every destination counts as a different root and also as a
        // different window.
        if (_currentParam == null)
            return false;

        return _currentParam.rootName == rootName;
    }

    /// <summary>
    /// 遷移先の画面が同じか
    /// True 同じ場所
    /// false 異なる場所
    /// </summary>
    /// <returns></returns>
    private bool IsSameCurrentWindow(SceneConst.RootName rootName, int windowNo)
    {
        if (_currentParam == null)
            return false;

        return _currentParam.rootName == rootName && _currentParam.windowNo == windowNo;
    }

    /// <summary>
    /// 遷移先の画面の情報を保存する
    /// </summary>
    /// <param name="rootName">何の画面か</param>
    /// <param name="isStack">履歴に残すか(ひとつ戻るで取れるか)</param>
    private void SaveParameter(SceneConst.RootName rootName, int windowNo, bool isStack)
    {

        // Stackの一番上に直前の画面の情報が残っているか
        if (_stack.Count > 0)
        {
            // Example: the history is [A], the current screen is B, and the move goes to A. The
            // top A is popped and _currentParam cleared, so B isn't pushed and the history ends
            // empty with A current.
            TransitionData saveParam = _stack.Peek();

            // 戻ってこられた場合は、スタックに積まれた履歴を消しておく
            if (saveParam != null && saveParam.rootName == rootName && saveParam.windowNo == windowNo)
            {
                _stack.Pop();
                _currentParam = null;
            }
        }

        // 戻る履歴をパラメータに保存したいなら保存する
        // (現在のパラメータはreturn時に使用するため一つ前に戻る時は保存しない)
        if (_currentParam != null & isStack)
        {
            // Example: the current screen is B and the move goes to C with isStack set. B is
            // pushed, so HistoryBack later returns to B.
            _stack.Push(_currentParam);
        }

        // 新しい遷移先を保存しておく
        _currentParam = new TransitionData(rootName, windowNo);
    }
}
