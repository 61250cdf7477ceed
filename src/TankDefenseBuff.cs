using UnityEngine;

/// <summary>
/// TankDefenseBuff adds nothing; all its behavior comes from TankBasic.
/// </summary>
public class TankDefenseBuff : TankBasic
{

   
}
