/*
 * Holds static debug flags and two int fields; both update methods have empty bodies.
 */
using UnityEngine;

public class GameDebug {
	public static bool skillCool = false;
	public static bool gameTime;

	public int tankRange;
	public int targeting;

	public void UpdateGameTime() {
	}

	public void UpdateSkillCoolTime() {
	}
}
