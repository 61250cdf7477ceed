// Stand-in for the effects pack's settings component: the host reports a hit and it raises CollisionEnter.
using System;
using UnityEngine;

public class CollisionInfo : EventArgs
{
	public RaycastHit Hit;
}

public class EffectSettings : MonoBehaviour
{
	public GameObject Target;
	public LayerMask LayerMask;
	public float MoveSpeed = 1f;
	public event EventHandler<CollisionInfo> CollisionEnter;

	public void OnCollisionHandler(CollisionInfo e)
	{
		EventHandler<CollisionInfo> handler = CollisionEnter;
		if (handler != null) handler(this, e);
	}
}
