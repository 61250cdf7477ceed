using UnityEngine;

/// <summary>
/// TankAttackBuff adds nothing; all its behavior comes from TankBasic.
/// </summary>
public class TankAttackBuff : TankBasic
{

   
}
