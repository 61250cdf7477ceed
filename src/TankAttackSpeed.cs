using UnityEngine;

/// <summary>
/// TankAttackSpeed adds nothing; all its behavior comes from TankBasic.
/// </summary>
public class TankAttackSpeed : TankBasic
{

   
}
