/*
 * Keeps collisionList as the objects touching this collider that share its parent's layer, adding
 * them on enter, removing them on exit and printing each change.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetectFront : MonoBehaviour {
	public List<GameObject> collisionList = new List<GameObject>();
	public List<int> approveLayer = new List<int>();
	int parentLayer = -1;

	void Awake() {
		parentLayer = transform.parent.gameObject.layer;
	}

	void OnCollisionEnter(Collision collisionInfo) {
		int layer = collisionInfo.gameObject.layer;
		// A hit on a layer missing from approveLayer is rejected; an empty list rejects nothing.
		if(approveLayer.Count > 0 && !approveLayer.Contains(layer)) {
			return;
		}

		if(parentLayer == layer) {
			print ("OnCollisionEnter " + collisionInfo.transform.name);

			// Duplicates are not checked, so an object that enters twice is listed twice, and one
			// exit removes only one entry.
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
