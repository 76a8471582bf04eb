/*
 * Mirrors the toggle's state onto onObject's active flag through a listener added in Start,
 * skipping a null onObject.
 */
using UnityEngine;
using UnityEngine.Events;

public class HasOnObjectToggle : CommonToggle
{
	[SerializeField]
	public GameObject onObject;

	protected override void Start()
	{
		base.Start();
        onValueChanged.AddListener(ToggleValueChanged);
	}

    private void ToggleValueChanged(bool onOff)
	{
		if (onObject != null)
		{
            onObject.SetActive(onOff);
		}
	}
}
