using UnityEngine;

/// <summary>
/// TankCooltimeBuff adds nothing; all its behavior comes from TankBasic.
/// </summary>
public class TankCooltimeBuff : TankBasic
{

   
}
