/*
 * Toggle for one sound-effect setting. Awake checks the toggle when AccountInfo.SoundEffects
 * already matches, and OnButton stores that value and mutes effects when it is false.
 */
using UnityEngine;

public class OptionSoundEffect : MonoBehaviour {
	
	public bool SoundEffect = true;

	void Awake()
	{
		if (SingletonMonoBehaviour<AccountInfo>.singleton.SoundEffects == SoundEffect)
			GetComponent<UIToggle> ().Set (true);
	}
	
	public void OnButton()
	{
		SingletonMonoBehaviour<AccountInfo>.singleton.SoundEffects = SoundEffect;
		SoundManager.MuteSFX (!SingletonMonoBehaviour<AccountInfo>.singleton.SoundEffects);		
	}
}
