using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out one MedalItem per medal of GameInfo under its grid.
/// </summary>
public class MedalManager : MonoBehaviour {
	public GameObject itemPrefab;
	public UIGrid grid;

	List<MedalItem> items = new List<MedalItem>();

	void Start() {
		for(int i = 0; i < SingletonMonoBehaviour<GameInfo>.singleton.medalList.Count; i++) {
			MedalItem item = NGUITools.AddChild(grid.gameObject, itemPrefab).GetComponent<MedalItem>();
			item.OnInitialize(i);
			items.Add(item);
		}
		grid.Reposition();
	}

	public void OnUpdateButton(int index) {
		items[index].OnUpdateButton(index);
	}
}
