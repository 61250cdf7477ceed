/*
 * A team's base. The tag OurArmy gives gameID 0 and HP from the account base table; any other tag
 * gives gameID 1 and the current stage's enemy HP. Missile messages add negative damage to hp, and
 * UpdateSlider mirrors hp onto the slider, the label, the fire and sparkle emission, and a looping
 * fire sound that starts at 80% HP or below. Dropping below 1 HP zeroes hp and ends the stage
 * through the manager. OnMaxHP refills hp gradually and then notifies the caller.
 */
using UnityEngine;
using System.Collections;

public class MilitaryBase : EntityWar {
	public TankManager manager;

	public UISlider slider;
	public UILabel labelHP;

	public ParticleSystem particleFire;
	public ParticleSystem particleSparkle;

	float maxHP;
	float hp;

	public AudioClip clipDie;
	public AudioClip clipFire;

	public GameObject hud;
	public Transform targetHUD;

	HUDText mText;

	float fireMax;
	float sparkleMax;

	bool mFireSFX = false;
	AudioSource sourceFire;

	GameObject reciveServer;

	bool isEnemyBase = true; // HP값이 다른 본진.

	void Awake () {
		if(tag == "OurArmy") {
			mGameID = 0;
			isEnemyBase = false;
		} else {
			mGameID = 1;
			isEnemyBase = true;
		}

		if(manager == null) {
			GameObject tankManager = GameObject.FindWithTag("TankManager");
			if(tankManager != null) {
				manager = tankManager.GetComponent<TankManager>();
			}
		}
	}
	
	void Start () {
		mText = hud.GetComponent<HUDText>();
		
		hud.AddComponent<UIFollowTarget>().target = targetHUD;
		
		if(isEnemyBase) {
			// The stage index is one-based here, so stage 1 reads row 0.
			hp = SingletonMonoBehaviour <GameInfo>.singleton.stageAct[SingletonMonoBehaviour <GameInfo>.singleton.currentStageIndex - 1].elEnemyBaseHP;
		} else {
			hp = SingletonMonoBehaviour <GameInfo>.singleton.accoutBase[SingletonMonoBehaviour <AccountInfo>.singleton.baseHpLevel].elMaxHp;
		}
		
		maxHP = hp;
		// Emission rates set on the prefab are saved as maxima and then zeroed, so the damage
		// effects grow from nothing as HP falls.
		fireMax = particleFire.emissionRate;
		sparkleMax = particleSparkle.emissionRate;

		particleFire.emissionRate = 0;
		particleSparkle.emissionRate = 0;
		
		UpdateSlider();
	}

	void UpdateSlider() {
		slider.value = hp / maxHP;
		
		labelHP.text = Mathf.FloorToInt(hp).ToString() + "/" + Mathf.FloorToInt(maxHP).ToString();

		if(hp < maxHP) {
			particleFire.gameObject.SetActive(true);

			// At 40% HP the slider reads 0.4, so both particle systems emit 60% of their saved
			// maxima.
			particleFire.emissionRate = fireMax * (1 - slider.value);
			particleSparkle.emissionRate = sparkleMax * (1 - slider.value);
		}

		if(sourceFire != null) {
			sourceFire.volume = 1 - slider.value;
		}else if(sourceFire == null) {
			if(slider.value <= 0.8f) {
				sourceFire = SoundManager.PlaySFXLoop (gameObject, clipFire.name, true, (1 - slider.value), float.MaxValue, 0f, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

				if(sourceFire!=null) {
					sourceFire.minDistance = 12f;
					sourceFire.spread = 180f;
				}
			}
		}
	}

	// NOTE - 2015.07.07, 부딪치는 무기에 따라서 공격력을 평가.
	public void OnColliderMissileMessage(float damage) {
		// hp below 1 means destroyed, so later hits are ignored and SetStageOver is not called
		// again while hp stays there.
		if(mText == null || hp < 1f) {
			return;
		}

		mText.Add(damage, Color.red, 1.1f);

		hp += damage;
		UpdateSlider();
		
		// Below 1 HP the base counts as destroyed and the stage ends for this tag.
		if(hp < 1f) {
			hp = 0;
			UpdateSlider();
			manager.SetStageOver(tag);

			SoundManager.PlaySFX (clipDie, false, 0f, SoundManager.GetVolumeSFX(), SoundManager.GetPitchSFX(), Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
	}

	public void OnMaxHP(GameObject recive) {
		reciveServer = recive;
		StartCoroutine (GraduallyFullHP ());
	}

	private IEnumerator GraduallyFullHP() {
		while(hp < maxHP) {
			yield return new WaitForSeconds(0.1f);
			// Adds 10 every 0.1 seconds, then clamps to maxHP; refilling from 0 to a max of 500
			// takes 50 steps.
			hp += 10f;
			UpdateSlider();
		}

		hp = maxHP;
		UpdateSlider ();

		reciveServer.SendMessage ("CompleteMaxHP", SendMessageOptions.DontRequireReceiver);
	}
}
