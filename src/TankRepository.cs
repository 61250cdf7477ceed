/*
 * A tank list; GetList drops destroyed objects and returns the list itself, not a copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class TankRepository : iTankRepository {
	List<GameObject> tanks = new List<GameObject>();

	public override List<GameObject> GetList() {
		tanks.RemoveAll(go => go == null);
		return tanks;
	}

	public override void Add(GameObject go) {
		tanks.Add(go);
	}

	public override void Delete(int index) {
		tanks.RemoveAt(index);
	}
}
