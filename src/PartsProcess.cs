using UnityEngine;

/// <summary>
/// One entry of the production queue: fills its sprite over the kind's build time, then asks once
/// for the tank to be created.
/// </summary>
public class PartsProcess : MonoBehaviour {
	public TankParts parts;
	public UILabel label;

	public delegate void RequestCreateTank(TankParts parts);
	public event RequestCreateTank RequestCreateTankEvent;

	UISprite sprite;
	float makingTime;
	float elapsed;
	bool requested;

	public void Initialize() {
		sprite = GetComponent<UISprite>();
		makingTime = parts.TankData.elPDspeed;
		elapsed = 0f;
		requested = false;
		sprite.fillAmount = 0f;
	}

	public void UpdateMaking() {
		if(requested) return;

		elapsed += BattleTime.deltaTime;
		sprite.fillAmount = makingTime > 0f ? Mathf.Min(1f, elapsed / makingTime) : 1f;

		if(elapsed >= makingTime) {
			requested = true;
			if(RequestCreateTankEvent != null) RequestCreateTankEvent(parts);
		}
	}
}
