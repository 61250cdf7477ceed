using UnityEngine;

/// <summary>
/// A tank button of the battle's tank list: a click orders one tank of its kind on the player's lane
/// and spends the silver only when the factory accepts the order.
/// </summary>
public class PartsOrder : MonoBehaviour {
	int kind;

	public void Initialize(int kind_) {
		kind = kind_;
	}

	void OnClick() {
		GameObject tankManager = GameObject.FindWithTag("TankManager");
		TankManager manager = tankManager.GetComponent<TankManager>();
		SilverPricesRise price = tankManager.GetComponent<SilverPricesRise>();
		TankFactoryBasic factory = tankManager.GetComponent<TankFactoryBasic>();

		int level = SingletonMonoBehaviour<AccountInfo>.singleton.tankLevels[kind];
		stTankData tankData = SingletonMonoBehaviour<GameInfo>.singleton.GetTankData((eTankKind)kind);
		if(price.Silver < tankData.elPDmoney) return;

		SWS.PathManager line = manager.lines[(int)manager.wayType];
		if(factory.InsertProduction((eTankKind)kind, level, line, manager.wayType.ToString().Substring(0, 1), "iTankMovingStyle", manager.wayType)) {
			price.Silver -= tankData.elPDmoney;
		}
	}
}
