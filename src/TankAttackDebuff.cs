using UnityEngine;

/// <summary>
/// TankAttackDebuff adds nothing; all its behavior comes from TankBasic.
/// </summary>
public class TankAttackDebuff : TankBasic
{

   
}
