// Stand-in for the NJG MiniMap plug-in: the map item marker and the two singletons, drawing nothing.
using UnityEngine;

public class NJGMapItem : MonoBehaviour
{
	public int type;
}

public class UIMiniMap : MonoBehaviour
{
	public static UIMiniMap instance;
	public Transform target;
	void Awake() { instance = this; }
}

public class NJGMap : MonoBehaviour
{
	public enum Orientation { XZDefault, XYSideScroller }
	public static NJGMap instance;
	public Orientation orientation;
	void Awake() { instance = this; }
}
