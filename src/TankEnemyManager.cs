/*
 * In Start it hands its three lanes and CreateTank to the static AutoTankFactory, and in Update it
 * feeds that factory this side's current silver each frame. Purchases come back through CreateTank
 * and are queued on the factory found on the "TankManager" object.
 */
using UnityEngine;

/// <summary>
/// The enemy side: drives AutoTankFactory with its own silver and three lanes, and builds the tanks
/// it buys through the battle's factory.
/// </summary>
public class TankEnemyManager : MonoBehaviour {
	public GroupLine leftLine = new GroupLine();
	public GroupLine centerLine = new GroupLine();
	public GroupLine rightLine = new GroupLine();

	SilverPricesRise price;
	TankFactoryBasic factory;
	string lineName = string.Empty;

	void Start() {
		price = GetComponent<SilverPricesRise>();
		factory = GameObject.FindWithTag("TankManager").GetComponent<TankFactoryBasic>();

		AutoTankFactory.Initialize(leftLine, centerLine, rightLine);
		AutoTankFactory.OnCreateTank = CreateTank;
		AutoTankFactory.manual = false;
	}

	void Update() {
		AutoTankFactory.Update(price.Silver, price, ref lineName);
	}

	/// <summary>
	/// The lane type comes from AutoTankFactory's current line; the enemy count on that lane rises
	/// only when the lane exists and the factory accepts the order.
	/// </summary>
	bool CreateTank(eTankKind kind, int level, SWS.PathManager line) {
		eWayType wayType = AutoTankFactory.Lines[AutoTankFactory.currentIndexLine].wayType;
		if(line == null || !factory.InsertProductionEnemy(kind, level, line, "iTankMovingStyle", wayType)) return false;

		AutoTankFactory.CreateEnemy(wayType);
		return true;
	}

	/// <summary>
	/// Destroys every live enemy tank, then tells the receiver through CompleteAllDieEnemy.
	/// </summary>
	public void AllTankDie(GameObject receiver) {
		foreach(GameObject go in factory.tankEnemyRepository.GetList()) {
			Destroy(go);
		}
		receiver.SendMessage("CompleteAllDieEnemy", SendMessageOptions.DontRequireReceiver);
	}
}
