/*
 * Base component whose OnUpdate hook does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class iTankBuff : MonoBehaviour {
	protected virtual void OnUpdate() {}
}
