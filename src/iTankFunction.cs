/*
 * Base component with three empty protected update hooks for subclasses to override.
 */
using UnityEngine;

public class iTankFunction : MonoBehaviour {
	protected virtual void UpdateSuicideBomber() {}
	protected virtual void UpdateMissileAggro() {}
	protected virtual void UpdateSeizeMode() {}
}
