/*
 * A title screen where a full-screen button click or the OnClick input callback reloads the user
 * data, fades into the Game scene and then opens the HOME root at window 0 without recording
 * history.
 */
using PelbeVik;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using R3;


public class TitleView : BaseWindow
{
    float _waitTime = 1;

    [SerializeField] private Button _btnScreen;

    void Awake()
    {
        Debug.Log("Awake.........");
    }

    private void OnEnable()
    {
    
        Debug.Log("OnEnable.........");
    }

    void Start()
    {
        _btnScreen.OnClickAsObservable().Subscribe((_) => OnClkStart()).AddTo(this);
    }

    private async void OnClkStart()
    {
        RootInst.Instance.LoadGameUser();
        await SingletonClass<TransitionManager>.Instance.LoadSceneWithFade("Scenes/Game");
        Singleton<ViewController>.Instance.Transition(SceneConst.RootName.HOME, 0, false);
    }

    public void OnClick(InputValue value)
    {
        OnClkStart();
    }
}
