/*
 * On click, springs the linked view so that this object moves to the view's local origin; the
 * point is negated because the view moves opposite to the object's offset.
 */
using UnityEngine;

public class CenterOnObject : MonoBehaviour 
{
    public UIDragScrollView view;
	void Start() 
	{
	
	}

	void OnClick () 
    {
        Vector3 point = view.transform.worldToLocalMatrix.MultiplyPoint3x4(transform.position);
        SpringPanel.Begin(view.gameObject, -point, 8.0f);
	}
}
