using UnityEngine;

/// <summary>
/// The battle silver of one side: starts at the account base row's start silver and rises by its
/// charge every second of battle time up to its maximum.
/// </summary>
public class SilverPricesRise : MonoBehaviour {
	public int level;

	float silver;
	stAccoutBase accountBase;

	public int Silver {
		get { return (int)silver; }
		set { silver = value; }
	}

	void Start() {
		accountBase = SingletonMonoBehaviour<GameInfo>.singleton.accoutBase[level];
		silver = accountBase.elStartSilver;
	}

	void Update() {
		if(silver < accountBase.elMaxSilver) {
			silver = Mathf.Min(accountBase.elMaxSilver, silver + accountBase.elSilverCharge * BattleTime.deltaTime);
		}
	}
}
