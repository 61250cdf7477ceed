/*
 * Drives a bomb button: a click pays silver, starts a cooldown shown in the sprite's fill, plays a
 * siren and spawns an airplane prefab whose collider takes its damage and hit count from the
 * userBomb table. Start reads the player's skill levels and builds the CoolTimer, whose onCoolTime
 * event re-arms the button. Game level-ups raise the damage and hit-count indices and reprice the
 * bomb. onCool and box.enabled change together as the ready state, and OnSilverUp can force that
 * state at any time.
 */
using UnityEngine;

public class ButtonBomb : MonoBehaviour {
	CoolTimer coolTimer;
	UISprite sprite;
	BoxCollider box;

	TankManager manager;
	SilverPricesRise price;

	/// <summary>
	/// True while a click may fire. OnClick sets it false, and the timer callback or OnSilverUp
	/// sets it back to true.
	/// </summary>
	bool onCool;

	int bombCoolLevel;
	int bombDamageLevel;
	int bombMaxCountLevel;
	int currentBombCost;

	public GameObject airplane;
	public UILabel label;

	public AudioClip clipSiren;
	public TweenColor tweenColor;

	AudioSource sourceSiren;

	void Awake() {
		sprite = GetComponent<UISprite> ();
		box = GetComponent <BoxCollider>();
	}

	void Start () {
		GameObject tankManager = GameObject.FindWithTag("TankManager");
		manager = tankManager.GetComponent<TankManager>();
		price = tankManager.GetComponent<SilverPricesRise> ();

		bombCoolLevel = SingletonMonoBehaviour <AccountInfo>.singleton.skillCoolLevel;
		bombDamageLevel = SingletonMonoBehaviour <AccountInfo>.singleton.skillDamageLevel;
		bombMaxCountLevel = SingletonMonoBehaviour <AccountInfo>.singleton.skillMaxCountLevel;

		// The cooldown length is read once from the cool-level row; level-ups change other indices
		// but never rebuild the timer.
		float elCoolTime = SingletonMonoBehaviour<GameInfo>.singleton.userBomb [bombCoolLevel].elCoolTime;

		coolTimer = new CoolTimer (elCoolTime);
		coolTimer.onCoolTime += OnCoolTime;

		sprite.fillAmount = 1;
		box.enabled = true;
		onCool = true;

		manager.onGameLevelUp += OnGameLevelUp;
		currentBombCost = SingletonMonoBehaviour<GameInfo>.singleton.userBomb [manager.inGameLevel].elUseSilver;
		label.text = currentBombCost.ToString ("n0");
	}
	
	void OnCoolTime() {
		onCool = true;
		box.enabled = true;
	}

	public void OnSilverUp() {
		sprite.fillAmount = 1;
		onCool = true;
		box.enabled = true;
		coolTimer.StopAndResetTime ();
	}

	void OnGameLevelUp() {
		bombDamageLevel ++;
		bombMaxCountLevel ++;

		currentBombCost = SingletonMonoBehaviour<GameInfo>.singleton.userBomb [manager.inGameLevel].elUseSilver;

		label.text = currentBombCost.ToString ("n0");
	}

	// Update is called once per frame
	void Update () {
		coolTimer.UpdateCoolTime ();
		if(!box.enabled) {
			// Runs only while the collider is off; a percentage of 0.25 gives a fill of 0.75.
			sprite.fillAmount = 1 - coolTimer.percentage();
		}

		if(sprite.fillAmount == 1) {
			if(!tweenColor.enabled) {
				tweenColor.Play(true);
			}
		}
	}

	void OnClick() {
		if(!onCool) 					return;
		if (BattleTime.isPaused ()) 	return;

		if (price.Silver < currentBombCost) 	return;
		
		price.Silver -= currentBombCost;

		sprite.fillAmount = 0;
		box.enabled = false;
		onCool = false;
		coolTimer.Restart ();
		manager.OnChangeAirStartingPoint ();
		sourceSiren = SoundManager.PlaySFX (clipSiren, true, 0f, 1f, 1f, Vector3.zero, null, SoundDuckingSetting.DuckAll, 0.5f, 1f);
		// The airplane appears one second after the looping siren starts, and the siren is stopped
		// three seconds after that.
		Invoke ("GoAirPlane", 1f);
		Invoke ("OnSoundStop", 4f);
	}

	void GoAirPlane() {
		GameObject cloneAirPlane = Instantiate (airplane, new Vector3 (0f, 5f, -15f), Quaternion.identity) as GameObject;
		AirPlaneCollider airPlaneCollider = cloneAirPlane.GetComponentInChildren <AirPlaneCollider>();
		airPlaneCollider.damage = SingletonMonoBehaviour<GameInfo>.singleton.userBomb[bombDamageLevel].elBombDamage;
		airPlaneCollider.maxHit = SingletonMonoBehaviour<GameInfo>.singleton.userBomb[bombMaxCountLevel].elBombMaxHit;
	}

	void OnSoundStop() {
		if (sourceSiren != null) {
			SoundManager.StopSFXObject(sourceSiren);
		}
	}
}
