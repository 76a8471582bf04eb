/*
 * A Button that ignores a click arriving within tapDuration seconds of the last accepted one,
 * timed in unscaled time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CommonButton : Button
{
    // 誤操作防止時間
    [SerializeField]
    private float tapDuration = 0.3f;
    /// <summary>
    /// Starting at -1 lets the first click pass with the default 0.3 s duration.
    /// </summary>
    private float clickTime = -1f;

    public override void OnPointerClick(PointerEventData eventData)
    {
        // 連続タップしないようにチェック
        if (Time.unscaledTime - clickTime < tapDuration)
        {
            return;
        }

        clickTime = Time.unscaledTime;

        base.OnPointerClick(eventData);
    }
}
