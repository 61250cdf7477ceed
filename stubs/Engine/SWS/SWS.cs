// Stand-in for the Simple Waypoint System plug-in: the path and mover types, without movement.
using UnityEngine;

namespace SWS
{
	public class PathManager : MonoBehaviour { }
	public class splineMove : MonoBehaviour { }
}
