/*
 * Shows onObj and hides the optional offObj while the mouse is over this object's 2D collider. On
 * exit it restores the pair to the state stored through OnOff, and setting OnOff also applies that
 * state immediately.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(BoxCollider2D))]
public class SwapOnMouseOver : MonoBehaviour
{
	[SerializeField]
	private GameObject onObj;
	[SerializeField]
	private GameObject offObj;
	private bool onOff = false;

	public bool OnOff
	{
		set
		{
			this.onOff = value;
			onObj.SetActive(this.onOff);
			if (offObj != null)
			{
				offObj.SetActive(!this.onOff);
			}
		}
	}

	// Use this for initialization
	void Start()
	{
		onObj.SetActive(onOff);
		if (offObj != null)
		{
			offObj.SetActive(!onOff);
		}
	}

	void OnMouseEnter()
	{
		onObj.SetActive(true);
		if (offObj != null)
		{
			offObj.SetActive(false);
		}
	}

	void OnMouseExit()
	{
		onObj.SetActive(onOff);
		if (offObj != null)
		{
			offObj.SetActive(!onOff);
		}
	}
}
