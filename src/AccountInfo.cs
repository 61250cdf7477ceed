using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's account as the server last reported it, plus the settings kept on the device.
/// </summary>
public class AccountInfo : SingletonMonoBehaviour<AccountInfo>
{
	const int StageLineCount = 3;

	/// <summary>
	/// One level per eTankKind; -1 means locked.
	/// </summary>
	public List<int> tankLevels = NewList(System.Enum.GetValues(typeof(eTankKind)).Length, -1);

	public int skillCoolLevel;
	public int skillDamageLevel;
	public int skillMaxCountLevel;
	public int baseHpLevel;
	public int queueLevel;

	public bool BGM = true;
	public bool SoundEffects = true;

	public ulong gold;
	public string uid = string.Empty;
	public int accountLevel;
	public uint exp;
	public int energy;
	public int timeEnergy;

	/// <summary>
	/// One difficulty per stage line, indexed by GameInfo.currentStageLine.
	/// </summary>
	public List<int> stageDifficult = NewList(StageLineCount, 0);

	public bool tutorialComplete;

	protected override void Awake()
	{
		base.Awake();

		uid = PlayerPrefs.GetString(Constants.KEY_UID, string.Empty);
		tutorialComplete = PlayerPrefs.GetInt(Constants.KEY_TUTORIAL_COMPLETE, 0) == 1;
		BGM = PlayerPrefs.GetInt(Constants.KEY_BGM, 1) == 1;
		SoundEffects = PlayerPrefs.GetInt(Constants.KEY_SOUND_EFFECTS, 1) == 1;
	}

	/// <summary>
	/// Unlocks at level 0 every locked kind whose table opens at or below the account level;
	/// kinds without a table stay locked.
	/// </summary>
	public void UpdateTankByLevel()
	{
		for (int kind = 0; kind < tankLevels.Count; kind++)
		{
			if (tankLevels[kind] >= 0)
				continue;

			stTankData tankData = GameInfo.singleton.GetTankData((eTankKind)kind, 0);
			if (tankData != null && tankData.openLevel() <= accountLevel)
				tankLevels[kind] = 0;
		}
	}

	public void SaveLocalUserInfo()
	{
		PlayerPrefs.SetString(Constants.KEY_UID, uid);
		PlayerPrefs.SetInt(Constants.KEY_TUTORIAL_COMPLETE, tutorialComplete ? 1 : 0);
		PlayerPrefs.SetInt(Constants.KEY_BGM, BGM ? 1 : 0);
		PlayerPrefs.SetInt(Constants.KEY_SOUND_EFFECTS, SoundEffects ? 1 : 0);
		PlayerPrefs.Save();
	}

	static List<int> NewList(int count, int value)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < count; i++)
			list.Add(value);
		return list;
	}
}
