/*
 * Each pointer press on this toggle flips Screen.fullScreen.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class ZoomToggle : CommonToggle {
    public override void OnPointerDown(PointerEventData eventData) {
        base.OnPointerDown(eventData);

        Screen.fullScreen = !Screen.fullScreen;
    }
}
