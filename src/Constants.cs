using UnityEngine;

/// <summary>
/// Keys name saved settings; renaming one orphans values stored under the old key.
/// </summary>
public class Constants
{
    // 무료 골드 주기.
	public const string KEY_FREE_GOLD = "RewardCooldownTime";

    // 광고 무료 주기.
	public const string KEY_FREE_GOLD_AD = "RewardCooldownFreeGoldAdTime";

    // 광고 액티브 스킬 주기.
    public const string KEY_ADSKILL = "ADSkill_CooldownTime";

	// Local user info kept by AccountInfo.
	public const string KEY_UID = "UserUID";
	public const string KEY_TUTORIAL_COMPLETE = "TutorialComplete";
	public const string KEY_BGM = "OptionBGM";
	public const string KEY_SOUND_EFFECTS = "OptionSoundEffects";

	// Game server address, host[:port]; runs and tests point it at this machine.
	public const string KEY_SERVER_ADDRESS = "ServerAddress";

}
