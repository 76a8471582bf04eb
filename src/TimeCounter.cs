/*
 * Counts GameSystem.CdTime down by frame time from StartTime, which is reloaded each time the
 * object is enabled, and displays it with two decimals. On reaching zero it stops and sets
 * isTimeOver; Stop halts it without setting the flag.
 */
using PelbeVik;
using R3;
using TMPro;
using UnityEngine;

public class TimeCounter : MonoBehaviour
{
    public float StartTime = 30;

    [HideInInspector]
    public ReactiveProperty<bool> isTimeOver = new ReactiveProperty<bool>(false);

    [SerializeField] public TextMeshProUGUI _txtTime;
    private bool isStop;

    internal void Stop()
    {
        isStop = true;
    }

    private void OnEnable()
    {
        PelbeVik.SingletonClass<PelbeVik.GameSystem>.Instance.CdTime = StartTime;
    }

    void Update()
    {
        if (isStop)
            return;

        PelbeVik.SingletonClass<PelbeVik.GameSystem>.Instance.CdTime -= Time.deltaTime;

        if (PelbeVik.SingletonClass<PelbeVik.GameSystem>.Instance.CdTime <= 0)
        {
            isStop = true;
            isTimeOver.Value = true;

            // An overshoot such as -0.016 displays as 0.00 instead of a negative value.
            _txtTime.text = string.Format("{0:0.00}", 0);
        }
        else
        {
            _txtTime.text = string.Format("{0:0.00}", PelbeVik.SingletonClass<PelbeVik.GameSystem>.Instance.CdTime);
        }
    }
}
