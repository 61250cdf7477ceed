using UnityEngine;

/// <summary>
/// One live instance per type: a scene's own instance registers itself in Awake, otherwise the
/// first use makes one on a new GameObject.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T singleton
	{
		get
		{
			if (instance == null)
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}

	protected virtual void Awake()
	{
		if (instance == null)
			instance = this as T;
	}
}

public static class SingletonMonoBehaviour
{
	public static void Ensure()
	{
		AccountInfo account = AccountInfo.singleton;
		GameInfo game = GameInfo.singleton;
	}
}
