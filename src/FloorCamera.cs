/*
 * isDrag is true between the drag-start and drag-end events on this object.
 */
using UnityEngine;

public class FloorCamera : MonoBehaviour {
	public bool isDrag;

	void OnClick () {
	}

	void OnDragEnd () {
		isDrag = false;
	}

	void OnDragStart () {
		isDrag = true;
	}
}
