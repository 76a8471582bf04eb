/*
 * Drives the in-game HUD: hit-point icons, score, level, status text, blinking item and enemy
 * hints, the ready banner and the game-over panel with its buttons. Return and retry both reload
 * the user, fade to a scene and open a root. Return resets GameSystem before loading Boot, while
 * retry resets it after loading Game. The hint methods are fire-and-forget async loops that poll
 * GameSystem's IsItemHas or IsEnemyHas flag and end on their own when it changes.
 */
using System;
using PelbeVik;
using DG.Tweening;
using R3;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

public class HomeView : BaseWindow
{
    [SerializeField] private Button _btnReturn;
    [SerializeField] public TimeCounter _timeCounter;
    [SerializeField] private TextMeshProUGUI _txtScore;
    [SerializeField] private TextMeshProUGUI _txtLevel;
    [SerializeField] private TextMeshProUGUI _txtStatus;
    [SerializeField] private GameObject _objReady;
    [SerializeField] private GameObject[] _hpObjs;
    [SerializeField] private TextMeshProUGUI _txtItemTips;
    [SerializeField] private TextMeshProUGUI _txtEnemyTips;
    [SerializeField] private GameObject _gameOverUi;
    [SerializeField] private Button _btnReset;
    [SerializeField] private TextMeshProUGUI _txtBestScore;
    [SerializeField] private TextMeshProUGUI _txtGoScore;

    /// <summary>
    /// Hides every icon, then shows the first hpCount, for example 2 of 3; a count beyond the array
    /// stops at its length, and zero or less shows none.
    /// </summary>
    public void ShowHp(int hpCount)
    {
        for (int i = 0; i < _hpObjs.Length; i++)
        {
            _hpObjs[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < hpCount; i++)
        {
            if (i >= _hpObjs.Length)
            {
                break;
            }
            _hpObjs[i].gameObject.SetActive(true);
        }
    }
    public void SetScore(int s)
    {
        _txtScore.text = s.ToString();
    }

    void Start()
    {
        _btnReturn.OnClickAsObservable().Subscribe(OnClkReturn).AddTo(this);
        _btnReset.OnClickAsObservable().Subscribe(OnClkReset).AddTo(this);
    }

    private async void OnClkReturn(Unit _)
    {
        PelbeVik.SingletonClass<PelbeVik.GameSystem>.Instance.Reset();
        RootInst.Instance.LoadGameUser();
        await SingletonClass<TransitionManager>.Instance.LoadSceneWithFade("Scenes/Boot");
        Singleton<ViewController>.Instance.Transition(SceneConst.RootName.TITLE, 0, false);
    }

    private async void OnClkReset(Unit _)
    {
        RootInst.Instance.LoadGameUser();
        await SingletonClass<TransitionManager>.Instance.LoadSceneWithFade("Scenes/Game");
        PelbeVik.SingletonClass<PelbeVik.GameSystem>.Instance.Reset();
        Singleton<ViewController>.Instance.Transition(SceneConst.RootName.HOME, 0, false);
    }

    internal void ShowGameOver(int nowScore, int bestScore, bool isNew)
    {
        _txtItemTips.gameObject.SetActive(false);
        _txtGoScore.text = nowScore.ToString();
        if (isNew)
        {
            // A new best gets a suffix, so 1200 is shown as 1200(New!).
            _txtBestScore.text = bestScore.ToString()+"(New!)";
        }
        else
        {
            _txtBestScore.text = bestScore.ToString();
        }
        _gameOverUi.SetActive(true);
    }

    public void ShowItemTip(bool isShow)
    {
        _txtItemTips.gameObject.SetActive(isShow);
        if (isShow)
        {
            startTips();
        }
    }

    /// <summary>
    /// Each pass fades out over 0.5 s, fades back in over 0.5 s and waits 0.55 s; the flag is
    /// checked only between passes, so a blink in progress finishes.
    /// </summary>
    async void startEnemyTips()
    {
        while (SingletonClass<GameSystem>.Instance.IsEnemyHas.Value == false)
        {
            await _txtEnemyTips.DOFade(0, 0.5f).AsyncWaitForCompletion();
            await _txtEnemyTips.DOFade(1, 0.5f).AsyncWaitForCompletion();
            //... msec幅で遅延実行
            await UniTask.Delay(TimeSpan.FromSeconds(0.55f));
        }
    }

    async void startTips()
    {
        // Frames cycle 0, 1, 2, 0 every 0.25 s; the loop ends once IsItemHas turns false, leaving
        // the last frame shown.
        string[] tips = { "アイテム出現中...", "アイテム出現中..", "アイテム出現中." };
        int inx = 0;
        while (SingletonClass<GameSystem>.Instance.IsItemHas.Value == true)
        {
            _txtItemTips.text = tips[inx];
            inx ++;
            if(inx >= tips.Length)
            {
                inx = 0;
            }
            //... msec幅で遅延実行
            await UniTask.Delay(TimeSpan.FromSeconds(0.25f));
        }
    }

    async void startLevelupTips()
    {
        // Uses the Character level, not SetLevel's argument; level n shows tips[n - 2], so the
        // four entries cover levels 2 to 5.
        if (Singleton<Character>.Instance.Level.Value > 1)
        {
            string[] tips = { "レベル2になりました、攻撃力↑", "レベル3になりました、攻撃範囲↑", "レベル4になりました、攻撃力↑", "レベル5になりました、攻撃範囲↑" };

            _txtItemTips.gameObject.SetActive(true);
            _txtItemTips.text = tips[Singleton<Character>.Instance.Level.Value - 2];
            //... msec幅で遅延実行
            await UniTask.Delay(TimeSpan.FromSeconds(1f));
            // The item tip comes back while items are still out.
            _txtItemTips.gameObject.SetActive(SingletonClass<GameSystem>.Instance.IsItemHas.Value);
        }
    }
    /// <summary>
    /// isReady stays true for the whole banner: a 0.5 s slide in, a 1.5 s hold and a 0.3 s slide
    /// out, about 2.3 s in all.
    /// </summary>
    public async void showReady()
    {
        PelbeVik.SingletonClass<PelbeVik.GameSystem>.Instance.isReady = true;
        _timeCounter.gameObject.SetActive(false);
        await _objReady.transform.DOLocalMoveX(0, 0.5f).AsyncWaitForCompletion();
        //... msec幅で遅延実行
        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));

        await _objReady.transform.DOLocalMoveX(-1000, 0.3f).AsyncWaitForCompletion();
        // Reactivating the timer runs TimeCounter's OnEnable, which reloads CdTime from StartTime.
        _timeCounter.gameObject.SetActive(true);
        PelbeVik.SingletonClass<PelbeVik.GameSystem>.Instance.isReady = false;
    }

    internal void ShowEnemyTips(bool isHasEnemy)
    {
        // Each call without an enemy starts another blink loop; a loop stops at its next
        // IsEnemyHas check once an enemy is present.
        if (isHasEnemy == false)
        {
            _txtEnemyTips.gameObject.SetActive(true);
            startEnemyTips();
        }
        else
        {
            _txtEnemyTips.gameObject.SetActive(false);
        }
    }

    internal void SetLevel(int s)
    {
        _txtLevel.text = s.ToString();
        if (s >= 1)
        {
            startLevelupTips();
        }
    }

    internal void SetBrainStatus(int bwLv)
    {
        // Values other than 1 to 3 leave the previous status text in place.
        if(bwLv == 3)
        {
            _txtStatus.text = "良好";
        }
        else if (bwLv == 2)
        {
            _txtStatus.text = "普通";
        }
        else if (bwLv == 1)
        {
            _txtStatus.text = "気が散る";
        }
    }
}
