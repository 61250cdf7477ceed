/*
 * Base combat entity holding attack, defense, health, range, cooldown, speed and scale. Abilities
 * shift these stats as fractions of the TankData base values. AddBuff and RemoveBuff apply or undo
 * one ability's buff and debuff deltas, and fire the effect callbacks with its kind. CleanupStat
 * rebuilds every stat from the base values and the whole ability list. UpdateStat drops null
 * abilities and then calls CleanupStat, so abilities that vanished without RemoveBuff stop
 * counting.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityWar : MonoBehaviour {
	protected int mGameID = -1;
	protected float mHealthMax = -1;
	protected float mAttack;
	protected float mDefense;
	protected float mHealth;
	protected float mRange;
	protected float mCooltime;
	protected float mSpeed;
	protected float mScale;

	public TankParts parts;

	// NOTE - 2015.07.07, 개별 어빌리티가 사라져도 어빌리티 관리자는 그대로이기 때문에 <어빌리티 관리자>에서 공격력을 갱신한다.
	//			메모리 참조가 끊긴 오브젝트는 가비지컬렉터에서 자동으로 치운다.
	protected List<Ability> abilities = new List<Ability>();

	public delegate void AddEffect(eTankKind kind);
	public AddEffect onAddEffect;

	public delegate void RemoveEffect(eTankKind kind);
	public RemoveEffect onRemoveEffect;

	public float Attack {
		// A negative stored attack reads as 0. The raw value is kept, so later removals subtract
		// from the real sum.
		get{ return mAttack > 0 ? mAttack : 0;}
		protected set{
			mAttack = value;
		}
	}
	public float Defense {
		get{ return mDefense;}
		protected set{ 
			mDefense = value;
		}
	}

	public float Health {
		get{ return mHealth;}
		set{ 
			// Capped above but not floored: with a max of 100, setting 130 stores 100 and setting
			// -5 stores -5. mHealthMax starts at -1, so until it is set, any value of -1 or more
			// is clamped to -1.
			if(value >= mHealthMax) {
				mHealth = mHealthMax;
			} else {
				mHealth = value;
			}
		}
	}
	public float Range {
		get{ return mRange;}
		protected set{ 
			mRange = value;
		}
	}
	public float Cooltime {
		get{ return mCooltime;}
		protected set{ 
			mCooltime = value;
		}
	}

	public float Speed {
		get { return mSpeed; }
		protected set{ 
			mSpeed = value;
		}
	}
	public float Scale {
		get { return mScale; }
		protected set{ 
			mScale = value;
		}
	}

	public int gameID {
		get {return mGameID;}
	}

	public void AddBuff(Ability ability_) {
		// 어빌리티 관리자에 어빌리티를 추가 한다.
		abilities.Add(ability_);

		if(onAddEffect != null) {
			onAddEffect (ability_.GetKind ());
		}

		// NOTE - 2015.07.12, 공격력 버프 추가
		mAttack += parts.TankData.elAttack * ability_.AttackBuff ();
		mAttack += parts.TankData.elAttack * ability_.AttackDebuff ();

		// NOTE - 2015.07.12, 쿨타임 버프 추가
		Cooltime += parts.TankData.elCooltime  * ability_.CooltimeBuff();
		Cooltime += parts.TankData.elCooltime  * ability_.CooltimeDebuff();

		// NOTE - 2015.07.12, 방어력 버프 추가
		Defense += parts.TankData.elDefense * ability_.DefenseBuff ();
		Defense += parts.TankData.elDefense * ability_.DefenseDebuff ();

		// NOTE - 2015.07.12, 이동 버프 추가
		Speed += parts.TankData.elSpeed * ability_.MoveBuff ();
		Speed += parts.TankData.elSpeed * ability_.MoveDebuff ();

		// NOTE - 2015.07.12, 사정거리 버프 추가
		Range += parts.TankData.elRange * ability_.RangeBuff ();
		Range += parts.TankData.elRange * ability_.RangeDebuff ();
	}

	public void RemoveBuff(Ability ability_) {
		// 어빌리티 관리자에 저장된 어빌리티를 지운다.
		abilities.Remove(ability_);

		if(onRemoveEffect != null) {
			onRemoveEffect (ability_.GetKind ());
		}

		// NOTE - 2015.07.12, 공격력 버프 제거
		mAttack -= parts.TankData.elAttack * ability_.AttackBuff ();
		mAttack -= parts.TankData.elAttack * ability_.AttackDebuff ();

		// NOTE - 2015.07.12, 쿨타임 버프 제거
		Cooltime -= parts.TankData.elCooltime  * ability_.CooltimeBuff();
		Cooltime -= parts.TankData.elCooltime  * ability_.CooltimeDebuff();

		// NOTE - 2015.07.12, 방어력 버프 제거
		Defense -= parts.TankData.elDefense * ability_.DefenseBuff ();
		Defense -= parts.TankData.elDefense * ability_.DefenseDebuff ();

		// NOTE - 2015.07.12, 이동 버프 제거
		Speed -= parts.TankData.elSpeed * ability_.MoveBuff ();
		Speed -= parts.TankData.elSpeed * ability_.MoveDebuff ();

		// NOTE - 2015.07.12, 사정거리 버프 제거
		Range -= parts.TankData.elRange * ability_.RangeBuff ();
		Range -= parts.TankData.elRange * ability_.RangeDebuff ();
	}

	// 어빌리티가 충전된후, 버프받던 어빌리티가 디스트로이 되면, 스텟에 다시 적용해야한다.
	public void CleanupStat() {
		float attack = 0;
		float cooltime = 0, defense = 0, speed = 0, range = 0;
		foreach(Ability temp in abilities) {
			attack += temp.AttackBuff ();
			attack += temp.AttackDebuff ();
			cooltime += temp.CooltimeBuff () + temp.CooltimeDebuff ();
			defense += temp.DefenseBuff () + temp.DefenseDebuff ();
			speed += temp.MoveBuff () + temp.MoveDebuff ();
			range += temp.RangeBuff () + temp.RangeDebuff ();
		}
		// With base attack 50 and fractions summing to 0.3, Attack becomes 50 + 15 = 65.
		Attack = parts.TankData.elAttack + parts.TankData.elAttack * attack;
		Cooltime = parts.TankData.elCooltime + parts.TankData.elCooltime * cooltime;
		Defense = parts.TankData.elDefense + parts.TankData.elDefense * defense;
		Speed = parts.TankData.elSpeed + parts.TankData.elSpeed * speed;
		Range = parts.TankData.elRange + parts.TankData.elRange * range;
	}


	public void UpdateStat() {
		bool cleanup = false;
		// Walks backward so that RemoveAt does not shift indices still to be visited.
		for(int i=abilities.Count -1; i>=0; i--) {
			if(abilities[i] == null) {
				abilities.RemoveAt(i);
				cleanup = true;
			}
		}

		if(cleanup) {
			CleanupStat();
		}
	}
}
