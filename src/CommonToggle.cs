/*
 * A Toggle that, after the base click handling has flipped its state, invokes onTabIsOn only when
 * the click left it on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CommonToggle : Toggle
{
    // Toggle単位でもイベント設定しやすいようにします。(オプション)
    public UnityEvent onTabIsOn;

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        // チェック以外では処理しない
        if (!isOn)
        {
            return;
        }

        onTabIsOn?.Invoke();
    }

}
