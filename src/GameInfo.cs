using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// The game's tables, read in Awake from tab-separated files under Resources, and the current
/// stage choice.
/// </summary>
public class GameInfo : SingletonMonoBehaviour<GameInfo>
{
	public enum EN_STATE_MEDAL
	{
		LOCK,
		NON_COMPLETE,	// earned, reward not yet claimed
		COMPLETE		// reward claimed
	}

	public string Version = "1.0.0";

	public List<stStageAct> stageAct = new List<stStageAct>();
	public List<stAccoutBase> accoutBase = new List<stAccoutBase>();
	public List<stUserBomb> userBomb = new List<stUserBomb>();
	public List<stMedal> medalList = new List<stMedal>();

	/// <summary>
	/// 1-based stage number: its row is stageAct[currentStageIndex - 1].
	/// </summary>
	public int currentStageIndex = 1;
	public int currentStageLine;

	public GameObject RadarBox;
	public GameObject RadarCicle;
	public GameObject RadarCicleSiegeTank;
	public GameObject popWindowPrefab;

	Dictionary<eTankKind, List<stTankData>> tankTables = new Dictionary<eTankKind, List<stTankData>>();

	protected override void Awake()
	{
		base.Awake();

		stageAct = LoadTable<stStageAct>("stageAct");
		accoutBase = LoadTable<stAccoutBase>("accoutBase");
		userBomb = LoadTable<stUserBomb>("userBomb");
		medalList = LoadTable<stMedal>("medalList");

		tankTables.Clear();
		LoadTankTable<stTankBasic>(eTankKind.Basic);
		LoadTankTable<stTankGuard>(eTankKind.Guard);
		LoadTankTable<stTankSpeed>(eTankKind.Speed);
		LoadTankTable<stTankSniper>(eTankKind.Sniper);
		LoadTankTable<stTankAttackSpeed>(eTankKind.AttackSpeed);
		LoadTankTable<stTankCure>(eTankKind.Cure);
		LoadTankTable<stTankAbsorb>(eTankKind.Absorb);
		LoadTankTable<stTankAttackBuff>(eTankKind.AttackBuff);
		LoadTankTable<stTankCooltimeBuff>(eTankKind.CooltimeBuff);
		LoadTankTable<stTankAttackDebuff>(eTankKind.AttackDebuff);
		LoadTankTable<stTankCooltimeDebuff>(eTankKind.CooltimeDebuff);
	}

	/// <summary>
	/// The kind's row at the account's level for that kind.
	/// </summary>
	public stTankData GetTankData(eTankKind kind)
	{
		return GetTankData(kind, AccountInfo.singleton.tankLevels[(int)kind]);
	}

	/// <summary>
	/// Null when the kind has no table or no row of that level.
	/// </summary>
	public stTankData GetTankData(eTankKind kind, int level)
	{
		List<stTankData> table;
		if (!tankTables.TryGetValue(kind, out table))
			return null;
		return table.Find(row => row.elLevel == level);
	}

	void LoadTankTable<T>(eTankKind kind) where T : stTankData, new()
	{
		tankTables[kind] = new List<stTankData>(LoadTable<T>(typeof(T).Name));
	}

	/// <summary>
	/// First line: member names; each later line: one row. Cells are set in column order, so
	/// write-only setters that append (elTankNo1...) see the columns' order.
	/// </summary>
	static List<T> LoadTable<T>(string name) where T : new()
	{
		List<T> rows = new List<T>();
		TextAsset asset = Resources.Load<TextAsset>(name);
		if (asset == null)
		{
			Debug.LogError("GameInfo: table not found: " + name);
			return rows;
		}

		string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
		string[] columns = lines[0].Split('\t');
		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Trim().Length == 0)
				continue;

			string[] cells = lines[i].Split('\t');
			T row = new T();
			for (int c = 0; c < columns.Length && c < cells.Length; c++)
				SetMember(row, columns[c].Trim(), cells[c].Trim());
			rows.Add(row);
		}
		return rows;
	}

	static void SetMember(object row, string member, string cell)
	{
		if (cell.Length == 0)
			return;

		FieldInfo field = row.GetType().GetField(member, BindingFlags.Public | BindingFlags.Instance);
		if (field != null)
		{
			field.SetValue(row, Convert.ChangeType(cell, field.FieldType, CultureInfo.InvariantCulture));
			return;
		}

		PropertyInfo property = row.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
		if (property != null && property.CanWrite)
		{
			property.SetValue(row, Convert.ChangeType(cell, property.PropertyType, CultureInfo.InvariantCulture), null);
			return;
		}

		Debug.LogWarning("GameInfo: " + row.GetType().Name + " has no member " + member);
	}
}
