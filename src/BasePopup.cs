/*
 * Background clicks close the popup when closeByClickBG is set; Close destroys its GameObject, and
 * BasePopup<T> adds a Parameter.
 */
using UnityEngine;

public class BasePopup : MonoBehaviour {
	public bool closeByClickBG = true;

	public virtual void onClickBG() {
		if (closeByClickBG) {
			Close();
		}
	}

	public virtual void Close() {
		CleanUp();
	}
	protected void CleanUp() {
		// プレハブ本体を削除
		Destroy(gameObject);
	}
}

public class BasePopup<T> : BasePopup {
	public T Parameter { protected get; set; }
}
