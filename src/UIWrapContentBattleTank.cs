/*
 * Builds the tank list at Start from AccountInfo.singleton.tankLevels. Each entry with a
 * non-negative level gets one prefab child, named by its list index and initialised through
 * PartsOrder with that index. It then lays out the grid and, after a short delay, resets the
 * enclosing scroll view. OnTutorialTank clicks the first tank and saves the tutorial as complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SWS;

public class UIWrapContentBattleTank : MonoBehaviour
{
	private int current = 0;
	
	public GameObject tankPrefab;
	
	public UIButton left;
	public UIButton right;

	public GameObject[] listSet;

	private UICenterOnChild center;
	private UIGrid grid;
	private GameObject firstTank;
	private bool reposScrollView = true;

	void Awake()
	{
		// The grid is fetched in Awake so it is ready when Start calls Reposition.
		grid = GetComponent<UIGrid>();
	}

	void Start()
	{
		center = GetComponent<UICenterOnChild>();
		#region pagenation
		
		GameObject itemTank;
		int currentTankIndex = 0;
		for (int i = 0; i < AccountInfo.singleton.tankLevels.Count; i++)
		{
			int tankLevel = AccountInfo.singleton.tankLevels[i];
			// Entries with negative levels get no child, so names can skip indexes. With levels
			// {2,-1,0}, for example, the children are tank0 and tank2.
			if (tankLevel >= 0)
			{
				itemTank = NGUITools.AddChild(gameObject, tankPrefab);
				itemTank.name = "tank" + i;
		
				PartsOrder parts = itemTank.GetComponent<PartsOrder>();
				if( parts != null){
					parts.Initialize(i);
				}
				currentTankIndex++;

				// firstTank is set only when entry 0 produced a child.
				if (i == 0) firstTank = itemTank;
			}
		}
		
		grid.Reposition();
		
		StartCoroutine(ReposScrollView());
		
		#endregion
	}

	public void OnTutorialTank()
	{
		// DontRequireReceiver lets the message pass even if nothing on firstTank handles OnClick.
		firstTank.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		AccountInfo.singleton.tutorialComplete = true;
		AccountInfo.singleton.SaveLocalUserInfo();
	}

	public void OnButtonArrow(int i)
	{
	}

	IEnumerator ReposScrollView() {
		// Waits 0.1 s after the grid Reposition before resetting the scroll view.
		yield return new WaitForSeconds(0.1f);
		UIScrollView v = NGUITools.FindInParents<UIScrollView>(gameObject.transform);
		v.ResetPosition();
	}

	void Update()
	{
		UpdateButton();
	}

	void UpdateButton()
	{
	}
}
