/*
 * Horizontal carousel on ScrollRect showing a looping ring of cells over totalCount items, made on
 * demand by caller factories, with an optional parallel strip of views in viewContent. initSelect
 * or initSelectWithView builds an odd number of cells centred on centerIdx; releasing a drag,
 * moveLeft, moveRight and moveToCell start the moveTo coroutine, which animates, recycles cells
 * from one end to the other, snaps back to x = 0 and reports the new centre through onMoveEnded.
 * centerEffectObjs are hidden when a drag or move starts and shown when moveTo ends.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SliderView : ScrollRect {
	const float SCROLL_TIME = 0.1f;
	/// <summary>
	/// Cells ordered left to right; after a build it holds 2 * halfCount + 1 entries with the
	/// centre at index halfCount.
	/// </summary>
	private List<GameObject> cellObjList = new List<GameObject>();
	/// <summary>
	/// Views parallel to cellObjList, empty after initSelect; steps test its Count to see whether
	/// views exist.
	/// </summary>
	private List<GameObject> viewObjList = new List<GameObject>();

	/// <summary>
	/// The gap beside the centre cell is centerSpaceWidth and every other gap spaceWidth: with 100,
	/// 40 and 10, cells sit at 0, ±140, ±250.
	/// </summary>
	public int cellWidth;
	public int centerSpaceWidth;
	public int spaceWidth;
	public int viewWidth;
	public int viewSpaceWidth;

	/// <summary>
	/// Scroll offset in centre steps: x 70 with a step of 140 gives 0.5; the view strip moves by
	/// that many view pitches.
	/// </summary>
	public float Value {
		get { return content.localPosition.x / (cellWidth + centerSpaceWidth); }
	}
	public UnityEngine.Events.UnityEvent<int, GameObject, GameObject> onMoveEnded;
	public UnityEngine.Events.UnityEvent onMoveBegin;
	public GameObject[] centerEffectObjs;
	/// <summary>
	/// centerIdx is the centre item, minListIdx and maxListIdx the items at the two ends, all
	/// wrapping modulo totalCount; halfCount counts cells per side.
	/// </summary>
	private int maxListIdx, minListIdx, centerIdx, halfCount;
	private Func<int, GameObject> createButtonFunc, createViewFunc;
	private Transform viewContent;
	private int totalCount;

	/// <summary>
	/// Positive idx shifts content right so items from the left reach the centre, negative brings
	/// them from the right, zero snaps back. Lerping from the current position eases in, and the
	/// last frame has t &gt;= 1 so it lands on the target.
	/// </summary>
	private IEnumerator moveTo(int idx) {
		float moveTime = 0;
		float target = idx * (cellWidth + centerSpaceWidth);
		while (moveTime < SCROLL_TIME) {
			moveTime += Time.deltaTime;
			float newPos = Mathf.Lerp(content.localPosition.x, target, moveTime / SCROLL_TIME);
			content.localPosition = new Vector3(newPos, content.localPosition.y);
			if (viewContent) {
				viewContent.localPosition = new Vector3((viewWidth + viewSpaceWidth) * Value, viewContent.localPosition.y);
			}
			setCellPosition(newPos);
			yield return null;
		}

		// Each step drops the rightmost cell and view and creates one for the new leftmost item:
		// totalCount 5, centerIdx 0 and idx 1 give centerIdx 4.
		if (idx > 0) {
			for (int i = 0; i < idx; i++) {
				centerIdx = (centerIdx + totalCount - 1) % totalCount;
				GameObject deleteObj = cellObjList[cellObjList.Count - 1];
				Destroy(deleteObj);
				cellObjList.RemoveAt(cellObjList.Count - 1);

				if (viewObjList.Count > 0) {
					GameObject deleteObj2 = viewObjList[viewObjList.Count - 1];
					Destroy(deleteObj2);
					viewObjList.RemoveAt(viewObjList.Count - 1);
				}

				maxListIdx = (maxListIdx + totalCount - 1) % totalCount;
				minListIdx = (minListIdx + totalCount - 1) % totalCount;

				GameObject button = createButtonFunc(minListIdx);
				button.transform.SetParent(content, false);
				button.transform.localPosition = new Vector3(-(cellWidth + centerSpaceWidth + ((cellWidth + spaceWidth) * (halfCount + i))), 0);
				button.transform.SetAsFirstSibling();
				cellObjList.Insert(0, button);

				if (viewObjList.Count > 0) {
					GameObject view = createViewFunc(minListIdx);
					view.transform.SetParent(viewContent, false);
					view.transform.localPosition = new Vector3(-(viewWidth + viewSpaceWidth) * (halfCount + i + 1), 0);
					view.transform.SetAsFirstSibling();
					viewObjList.Insert(0, view);
				}
			}
		} else {
			// Mirror case: drop the leftmost cell and view, advance centerIdx, append the new
			// rightmost item.
			for (int i = 0; i > idx; i--) {
				centerIdx = (centerIdx + 1) % totalCount;
				Destroy(cellObjList[0]);
				cellObjList.RemoveAt(0);

				if (viewObjList.Count > 0) {
					Destroy(viewObjList[0]);
					viewObjList.RemoveAt(0);
				}

				minListIdx = (minListIdx + 1) % totalCount;
				maxListIdx = (maxListIdx + 1) % totalCount;

				GameObject button = createButtonFunc(maxListIdx);
				button.transform.SetParent(content, false);
				button.transform.localPosition = new Vector3(cellWidth + centerSpaceWidth + ((cellWidth + spaceWidth) * (halfCount - i)), 0);
				cellObjList.Add(button);

				if (viewObjList.Count > 0) {
					GameObject view = createViewFunc(maxListIdx);
					view.transform.SetParent(viewContent, false);
					view.transform.localPosition = new Vector3((viewWidth+viewSpaceWidth) * (halfCount - i + 1), 0);
					viewObjList.Add(view);
				}
			}
		}
		// With content back at 0 every cell and view is laid out afresh around the centre,
		// replacing the provisional positions set in the loops.
		content.localPosition = new Vector3(0, content.localPosition.y);
		cellObjList[halfCount].transform.localPosition = Vector3.zero;

		if (viewContent) {
			viewContent.localPosition = new Vector3(0, viewContent.localPosition.y);
		}

		if (viewObjList.Count > 0) {
			viewObjList[halfCount].transform.localPosition = Vector3.zero;
		}

		for (int i = 0; i < halfCount; i++) {
			cellObjList[halfCount - 1 - i].transform.localPosition = new Vector3(-(cellWidth + centerSpaceWidth + ((cellWidth + spaceWidth) * i)), 0);

			if (viewObjList.Count > 0) {
				viewObjList[halfCount - 1 - i].transform.localPosition = new Vector3(-(viewWidth + viewSpaceWidth) * (i + 1), 0);
			}

			cellObjList[halfCount + 1 + i].transform.localPosition = new Vector3((cellWidth + centerSpaceWidth + ((cellWidth + spaceWidth) * i)), 0);

			if (viewObjList.Count > 0) {
				viewObjList[halfCount + 1 + i].transform.localPosition = new Vector3((viewWidth + viewSpaceWidth) * (i + 1), 0);
			}
		}

		setEffectObjs(true);

		onMoveEnded?.Invoke(centerIdx, viewObjList.Count > halfCount ? viewObjList[halfCount] : null, cellObjList[halfCount]);
	}

	private void setEffectObjs(bool active) {
		foreach (GameObject obj in centerEffectObjs) {
			obj.SetActive(active);
		}
	}
	/// <summary>
	/// Keeps the view strip in step with the content and reflows cells so the wide centre gap
	/// follows the drag.
	/// </summary>
	public override void OnDrag(PointerEventData eventData) {
		base.OnDrag(eventData);
		float pos = content.localPosition.x;

		if (viewContent) {
			viewContent.localPosition = new Vector3((viewWidth + viewSpaceWidth) * Value, viewContent.localPosition.y);
		}

		setCellPosition(pos);
	}
	/// <summary>
	/// still is the ceiling of the offset in centre steps; the cells where halfCount - i equals
	/// still or still - 1 keep the wide gap between them, the others shift by marginWidth *
	/// moveScale. At offset 0 this is the rest layout: marginWidth 30 puts the right neighbour at
	/// 110 + 30 = 140.
	/// </summary>
	private void setCellPosition(float offset) {
		int marginWidth = centerSpaceWidth - spaceWidth;
		float moveScale = offset / (cellWidth + centerSpaceWidth);
		float centerMargin = marginWidth * moveScale;

		int still = Mathf.CeilToInt(moveScale);
		for (int i = 0; i < cellObjList.Count; i++) {
			if (halfCount - i == still || halfCount - i == still - 1) {
				cellObjList[i].transform.localPosition = new Vector3((i - halfCount) * (cellWidth + spaceWidth) - (marginWidth * (halfCount - i)), 0);
			} else if (halfCount - i < still - 1) {
				cellObjList[i].transform.localPosition = new Vector3((i - halfCount) * (cellWidth + spaceWidth) + marginWidth - centerMargin, 0);
			} else {
				cellObjList[i].transform.localPosition = new Vector3((i - halfCount) * (cellWidth + spaceWidth) - marginWidth - centerMargin, 0);
			}
		}
	}

	public override void OnEndDrag(PointerEventData eventData) {
		base.OnEndDrag(eventData);
		// x 130 over a step of 140 rounds to 1, so the left item becomes centre.
		int idx = Mathf.RoundToInt(content.localPosition.x / (cellWidth + centerSpaceWidth));
		StartCoroutine(moveTo(idx));
	}
	/// <summary>
	/// totalCount must be positive since every wrap divides by it; when it is below the cell count,
	/// items repeat around the ring.
	/// </summary>
	public void initSelect(int totalCount, Func<int, GameObject> createButtonFunc, int centerIdx = 0) {
		this.totalCount = totalCount;
		this.createButtonFunc = createButtonFunc;
		this.centerIdx = centerIdx;

		foreach (Transform child in content) {
			Destroy(child.gameObject);
		}
		cellObjList.Clear();
		this.maxListIdx = centerIdx;
		this.minListIdx = centerIdx;

		// Enough cells for three viewport widths, forced odd: width 500 with 100, 40 and 10 gives
		// ceil(1120 / 110) + 3 = 14, raised to 15, so halfCount is 7 and the content is 1700 wide.
		var count = Mathf.CeilToInt(((viewRect.rect.width * 3) - (cellWidth * 3) - (centerSpaceWidth * 2)) / (cellWidth + spaceWidth)) +3;
		if (count % 2 == 0) count += 1;
		content.sizeDelta = new Vector2(count * cellWidth + centerSpaceWidth * 2 + ((count - 3) * spaceWidth), content.sizeDelta.y);
		halfCount = (count - 1) / 2;

		GameObject button = createButtonFunc(centerIdx);
		button.transform.SetParent(content, false);
		cellObjList.Add(button);

		// Each pass appends a cell on the right and inserts one at the front, keeping the centre
		// at index halfCount.
		for (int i = 0; i < halfCount; i++) {
			maxListIdx = (maxListIdx + 1) % totalCount;

			button = createButtonFunc(maxListIdx);
			button.transform.SetParent(content, false);
			button.transform.localPosition = new Vector3((cellWidth + centerSpaceWidth) + ((cellWidth + spaceWidth) * i), 0);
			cellObjList.Add(button);

			minListIdx = (minListIdx + totalCount - 1) % totalCount;

			button = createButtonFunc(minListIdx);
			button.transform.SetParent(content, false);
			button.transform.localPosition = new Vector3(-(cellWidth + centerSpaceWidth) - (cellWidth + spaceWidth) * i, 0);
			button.transform.SetAsFirstSibling();
			cellObjList.Insert(0, button);
		}

		onMoveEnded?.Invoke(centerIdx, null, cellObjList[halfCount]);
	}

	/// <summary>
	/// Like initSelect but also fills viewContent with one view per cell, spaced by the viewport
	/// width plus viewSpaceWidth.
	/// </summary>
	public void initSelectWithView(int totalCount, Func<int, GameObject> createButtonFunc, Func<int, GameObject> createViewFunc, Transform viewContent, int centerIdx = 0) {
		this.totalCount = totalCount;
		this.createButtonFunc = createButtonFunc;
		this.createViewFunc = createViewFunc;
		this.viewContent = viewContent;
		this.centerIdx = centerIdx;

		foreach (Transform child in content) {
			Destroy(child.gameObject);
		}

		foreach (Transform child in viewContent) {
			Destroy(child.gameObject);
		}
		cellObjList.Clear();
		viewObjList.Clear();
		this.maxListIdx = centerIdx;
		this.minListIdx = centerIdx;

		float viewSize = viewRect.rect.width;

		var count = Mathf.CeilToInt(((viewSize * 3) - (cellWidth * 3) - (centerSpaceWidth * 2)) / (cellWidth + spaceWidth)) + 3;
		if (count % 2 == 0) count += 1;
		content.sizeDelta = new Vector2(count * cellWidth + centerSpaceWidth * 2 + ((count - 3) * spaceWidth), content.sizeDelta.y);
		halfCount = (count - 1) / 2;

		GameObject button = createButtonFunc(centerIdx);
		button.transform.SetParent(content, false);
		cellObjList.Add(button);

		GameObject view = createViewFunc(centerIdx);
		view.transform.SetParent(viewContent, false);
		view.transform.localPosition = Vector3.zero;
		viewObjList.Add(view);

		for (int i = 0; i < halfCount; i++) {
			maxListIdx = (maxListIdx + 1) % totalCount;

			button = createButtonFunc(maxListIdx);
			button.transform.SetParent(content, false);
			button.transform.localPosition = new Vector3(cellWidth + centerSpaceWidth + ((cellWidth + spaceWidth) * i), 0);
			cellObjList.Add(button);

			view = createViewFunc(maxListIdx);
			view.transform.SetParent(viewContent, false);
			view.transform.localPosition = new Vector3((viewSize + viewSpaceWidth) * (i + 1), 0);
			viewObjList.Add(view);

			minListIdx = (minListIdx + totalCount - 1) % totalCount;

			button = createButtonFunc(minListIdx);
			button.transform.SetParent(content, false);
			button.transform.localPosition = new Vector3(-(cellWidth + centerSpaceWidth + ((cellWidth + spaceWidth) * i)), 0);
			button.transform.SetAsFirstSibling();
			cellObjList.Insert(0, button);

			view = createViewFunc(minListIdx);
			view.transform.SetParent(viewContent, false);
			view.transform.localPosition = new Vector3(-(viewSize + viewSpaceWidth) * (i + 1), 0);
			view.transform.SetAsFirstSibling();
			viewObjList.Insert(0, view);
		}

		onMoveEnded?.Invoke(centerIdx, viewObjList[halfCount], cellObjList[halfCount]);
	}
	public override void OnBeginDrag(PointerEventData eventData) {
		base.OnBeginDrag(eventData);
		setEffectObjs(false);
		onMoveBegin?.Invoke();
	}

	/// <summary>
	/// Counts whole pitches of cellWidth + spaceWidth in the cell's x: 250 floors to 2 giving
	/// moveTo(-2), -140 ceils to -1 giving moveTo(1), and the centre gives moveTo(0).
	/// </summary>
	public void moveToCell(GameObject cellObj) {
		onMoveBegin?.Invoke();
		setEffectObjs(false);
		float offset = cellObj.transform.localPosition.x;

		if (offset > 0) {
			int idx = Mathf.FloorToInt(offset / (cellWidth + spaceWidth));
			StartCoroutine(moveTo(-idx));
		} else {
			int idx = Mathf.CeilToInt(offset / (cellWidth + spaceWidth));
			StartCoroutine(moveTo(-idx));
		}
	}

	/// <summary>
	/// Neither moveRight nor moveLeft raises onMoveBegin.
	/// </summary>
	public void moveRight() {
		setEffectObjs(false);
		StartCoroutine(moveTo(1));
	}
	public void moveLeft() {
		setEffectObjs(false);
		StartCoroutine(moveTo(-1));
	}
}
