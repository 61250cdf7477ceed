// Stand-in for the NGUI UI plug-in: buttons, slider, toggle, grid, scroll view, spring, follow, tweens, tools.
using System;
using UnityEngine;

public class UIButton : MonoBehaviour { public bool isEnabled = true; }

public class UISlider : MonoBehaviour
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Math.Clamp(value, 0f, 1f); } }
}

public class UIToggle : MonoBehaviour
{
	public bool value;
	public void Set(bool state) { value = state; }
}

public class UIDragScrollView : MonoBehaviour { }
public class UICenterOnChild : MonoBehaviour { }
public class UIRoot : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	public void Reposition()
	{
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
			t.GetChild(i).localPosition = new Vector3(i * cellWidth, 0f, 0f);
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 mStart;
	void Awake() { mStart = transform.localPosition; }
	public void ResetPosition() { transform.localPosition = mStart; }
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	/// <summary>
	/// Each frame moves min(1, strength * deltaTime) of the remaining gap, so strength 10 at 0.02 s
	/// closes 20% of it, then snaps and disables once within 0.01 units; NGUI's spring panel also
	/// shifts the scroll panel's clip offset, which this stub does not.
	/// </summary>
	void Update()
	{
		Transform t = transform;
		Vector3 d = target - t.localPosition;
		if (d.x * d.x + d.y * d.y + d.z * d.z < 1e-4f)
		{
			t.localPosition = target;
			enabled = false;
		}
		else t.localPosition = t.localPosition + d * Math.Min(1f, strength * Time.deltaTime);
	}
}

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	/// <summary>
	/// Copies the world position as is, whereas NGUI projects it through the game camera onto the
	/// UI camera.
	/// </summary>
	void Update() { if (target != null) transform.position = target.position; }
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float mFactor;
	bool mForward = true;

	public void Play(bool forward)
	{
		mForward = forward;
		mFactor = 0f;
		enabled = true;
	}

	void Update()
	{
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			OnUpdate(mForward ? 1f : 0f);
			enabled = false;
		}
		else OnUpdate(mForward ? mFactor : 1f - mFactor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
	}
}

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		foreach (UITweener tw in go.GetComponentsInChildren<UITweener>()) tw.Play(forward);
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}
