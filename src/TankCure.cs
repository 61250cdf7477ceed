using UnityEngine;

/// <summary>
/// TankCure adds nothing; all its behavior comes from TankBasic.
/// </summary>
public class TankCure : TankBasic
{

   
}
