using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks the objects touching this front collider that share the parent's layer.
/// </summary>
public class DetectFront : MonoBehaviour {
	public List<GameObject> collisionList = new List<GameObject>();
	public List<int> approveLayer = new List<int>();
	int parentLayer = -1;

	void Awake() {
		parentLayer = transform.parent.gameObject.layer;
	}

	void OnCollisionEnter(Collision collisionInfo) {
		int layer = collisionInfo.gameObject.layer;
		// Any approved layer that differs from the hit layer rejects the hit, so with two or more
		// distinct entries every hit is rejected; an empty list rejects nothing.
		foreach(var ll in approveLayer) {
			if(ll != layer) {
				return;
			}
		}

		if(parentLayer == layer) {
			print ("OnCollisionEnter " + collisionInfo.transform.name);

			collisionList.Add(collisionInfo.gameObject);
		}
	}

	void OnCollisionExit(Collision collisionInfo) {
		int layer = collisionInfo.gameObject.layer;
		if(parentLayer == layer) {
			print ("OnCollisionExit " + collisionInfo.transform.name);

			collisionList.Remove(collisionInfo.gameObject);
		}
	}
}
