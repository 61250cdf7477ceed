/*
 * The player's side of a battle. Start gives the factory two fresh repositories, one for our tanks
 * and one for enemies, and GameLevelUp raises the in-game level within the userBomb table.
 * SetStageOver pauses battle time and reports the result to ServerBattle; RetryGame clears that
 * state and resumes.
 */
using UnityEngine;

/// <summary>
/// The player's side of a battle, on the object tagged "TankManager": hands the factory its
/// repositories, keeps the in-game level and reports the end of the stage once.
/// </summary>
public class TankManager : MonoBehaviour {
	public delegate bool DelegateCreateTank(eTankKind kind, int level, SWS.PathManager line);

	public delegate void OnGameLevelUp();
	public OnGameLevelUp onGameLevelUp;

	public const ulong mContinuePlayGold = 300;

	public int inGameLevel;
	public int brokenEnemyTank;

	public SWS.PathManager[] lines = new SWS.PathManager[3];
	public eWayType wayType = eWayType.Center;

	public Transform battleView;
	public Vector3 airStartingPoint = new Vector3(0f, 0f, -15f);

	TankFactoryBasic factory;
	ServerBattle serverBattle;
	bool stageOver;

	void Awake() {
		// BattleTime's pause is static, so a pause left over from an earlier stage is cleared
		// here.
		BattleTime.Resume();
	}

	void Start() {
		factory = GetComponent<TankFactoryBasic>();
		factory.tankRepository = new TankRepository();
		factory.tankEnemyRepository = new TankRepository();
		serverBattle = GetComponent<ServerBattle>();
	}

	public void GameLevelUp() {
		// The level stays below the userBomb row count: with 3 rows it stops at 2.
		if(inGameLevel + 1 >= SingletonMonoBehaviour<GameInfo>.singleton.userBomb.Count) return;

		inGameLevel++;
		if(onGameLevelUp != null) onGameLevelUp();
	}

	public void SetStageOver(string tag) {
		// Only the first call reports a result until RetryGame clears the flag.
		if(stageOver) return;

		stageOver = true;
		BattleTime.Pause();

		// "OurArmy" counts as a failure; any other tag counts as a clear.
		if(tag == "OurArmy") {
			serverBattle.StageFail();
		} else {
			serverBattle.StageClear();
		}
	}

	public void RetryGame() {
		stageOver = false;
		BattleTime.Resume();
	}

	public void AllTankDie(GameObject receiver) {
		foreach(GameObject go in factory.tankRepository.GetList()) {
			Destroy(go);
		}
		receiver.SendMessage("CompleteAllDieOur", SendMessageOptions.DontRequireReceiver);
	}

	public void OnChangeAirStartingPoint() {
		if(battleView == null) return;

		battleView.position = new Vector3(airStartingPoint.x, battleView.position.y, airStartingPoint.z);
	}
}
