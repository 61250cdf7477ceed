using UnityEngine;

/// <summary>
/// TankCooltimeDebuff adds nothing; all its behavior comes from TankBasic.
/// </summary>
public class TankCooltimeDebuff : TankBasic
{

   
}
