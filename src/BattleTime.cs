/*
 * A static pause switch: while paused, deltaTime reads zero, so anything advanced by it stops.
 */
using UnityEngine;

public static class BattleTime {
	static bool paused;

	public static float deltaTime {
		get { return paused ? 0f : Time.deltaTime; }
	}

	public static bool isPaused() {
		return paused;
	}

	public static void Pause() {
		paused = true;
	}

	public static void Resume() {
		paused = false;
	}
}
