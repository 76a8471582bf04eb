using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Two-toggle on/off switch; nowValue is the only source of truth and the toggles only mirror it.
/// </summary>
public class Switch : MonoBehaviour {
	public UnityEvent<bool> onValueChanged;
	public CommonToggle offToggle;
	public CommonToggle onToggle;
	private bool nowValue;

	public void init(bool nowValue) {
		setValueWithoutNotify(nowValue);
	}
	public void setValue(bool value) {
		var oldValue = this.nowValue;
		setValueWithoutNotify(value);
		// Notifies only on a real change, so setting the same value again stays silent.
		if (oldValue != this.nowValue) {
			onValueChanged?.Invoke(this.nowValue);
		}
	}
	public void setValueWithoutNotify(bool value) {
		this.nowValue = value;
		offToggle.SetIsOnWithoutNotify(!this.nowValue);
		onToggle.SetIsOnWithoutNotify(this.nowValue);
	}

	// Start is called before the first frame update
	void Start() {
	}

	// Update is called once per frame
	void Update() {
	}
}
