using UnityEngine;

/// <summary>
/// Counts down in battle time; onCoolTime is raised one update after the time has run out.
/// </summary>
public class CoolTimer {
	public delegate void OnCoolTime();
	public OnCoolTime onCoolTime;

	float coolTime;
	float remain;
	bool running;

	public CoolTimer(float coolTime_) {
		coolTime = coolTime_;
	}

	public void Restart() {
		remain = coolTime;
		running = true;
	}

	public void StopAndResetTime() {
		running = false;
		remain = 0f;
	}

	public float percentage() {
		return coolTime > 0f ? remain / coolTime : 0f;
	}

	public void UpdateCoolTime() {
		if(!running) return;

		if(remain <= 0f) {
			running = false;
			if(onCoolTime != null) onCoolTime();
			return;
		}

		remain = Mathf.Max(0f, remain - BattleTime.deltaTime);
	}
}
