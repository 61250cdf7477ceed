// Stand-in for the SoundManager audio plug-in: plays nothing, keeps its settings and the sources it made.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SoundDuckingSetting { DoNotDuck, DuckAll }

public static class SoundManager
{
	public static bool musicMuted;
	public static bool sfxMuted;
	public static float volumeSFX = 1f;
	public static float pitchSFX = 1f;
	public static readonly List<AudioSource> sources = new List<AudioSource>();
	static readonly HashSet<GameObject> sOwnObjects = new HashSet<GameObject>();

	public static void MuteMusic(bool mute) { musicMuted = mute; }
	public static void MuteSFX(bool mute) { sfxMuted = mute; }
	public static float GetVolumeSFX() { return volumeSFX; }
	public static float GetPitchSFX() { return pitchSFX; }

	/// <summary>
	/// Makes a silent source at location; clip, pitch, delay and looping are ignored and runOnEnd
	/// is never called, whereas the plug-in plays the clip and runs runOnEnd at its end.
	/// </summary>
	public static AudioSource PlaySFX(AudioClip clip, bool looping, float delay, float volume, float pitch, Vector3 location,
		Action runOnEnd, SoundDuckingSetting duck, float duckVolume, float duckPitch)
	{
		GameObject go = new GameObject("SFX " + (clip != null ? clip.name : ""));
		go.transform.position = location;
		sOwnObjects.Add(go);
		return Keep(go.AddComponent<AudioSource>(), volume);
	}

	public static AudioSource PlaySFXLoop(GameObject addTo, string clipName, bool tillDestroy, float volume, float pitch, float maxDuration,
		Action runOnEnd, SoundDuckingSetting duck, float duckVolume, float duckPitch)
	{
		return addTo == null ? null : Keep(addTo.AddComponent<AudioSource>(), volume);
	}

	public static void StopSFXObject(AudioSource source)
	{
		if (source == null) return;
		sources.Remove(source);
		GameObject go = source.gameObject;
		if (sOwnObjects.Remove(go)) UnityEngine.Object.Destroy(go);
		else UnityEngine.Object.Destroy(source);
	}

	static AudioSource Keep(AudioSource source, float volume)
	{
		source.volume = volume;
		sources.Add(source);
		return source;
	}
}
