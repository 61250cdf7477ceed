using UnityEngine;

/// <summary>
/// TankDefenseDeBuff adds nothing; all its behavior comes from TankBasic.
/// </summary>
public class TankDefenseDeBuff : TankBasic
{

   
}
