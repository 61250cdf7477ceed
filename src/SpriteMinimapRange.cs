/*
 * Each frame, moves this sprite vertically to follow the minimap target, mapping the target's
 * world coordinate onto a local y between yMinOverlay and yMaxOverlay. Only y changes; x and z
 * keep their start values.
 */
using UnityEngine;

public class SpriteMinimapRange : MonoBehaviour
{
	Vector3 mPosition;
	public float yMin = 0.99f;
	public float yMax = 18;
	public float yMinOverlay;
	public float yMaxOverlay = 240f;
	public bool locaked;

	// Use this for initialization
	void Start ()
	{
		mPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if (UIMiniMap.instance == null) return;
		
		if (UIMiniMap.instance.target)
		{
			// XZDefault orientation reads world z, and other orientations read world y.
			float y = (NJGMap.instance.orientation == NJGMap.Orientation.XZDefault) ? UIMiniMap.instance.target.position.z :  UIMiniMap.instance.target.position.y;
			mPosition.y = excessValue (y);
			transform.localPosition = mPosition;
		}
	}
	
	public bool CanMovingCamera () {		
		return false;
	}
	float excessValue (float y)
	{		
		if (y <= yMin) return yMinOverlay;
		else if (y >= yMax) return yMaxOverlay;
		else
		{
			locaked = true;
			// Inside the range, y is scaled by yMax rather than by the span from yMin; for
			// example, y 9 gives 240*9/18 = 120.
			float x = y/yMax;
			return yMaxOverlay * x;
		}
	}
}
