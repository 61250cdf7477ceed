/*
 * Toggle for one music setting. Awake checks the toggle when AccountInfo already matches, and
 * OnButton stores that value and mutes music when it is false.
 */
using UnityEngine;

public class OptionBGM : MonoBehaviour {
	
	public bool BGM = true;

	void Awake()
	{
		if (SingletonMonoBehaviour<AccountInfo>.singleton.BGM == BGM)
			GetComponent<UIToggle> ().Set (true);
	}

	public void OnButton()
	{
		SingletonMonoBehaviour<AccountInfo>.singleton.BGM = BGM;
		SoundManager.MuteMusic (!SingletonMonoBehaviour<AccountInfo>.singleton.BGM);
	}
}
