/*
 * TankRush adds nothing; all its behavior comes from TankBasic.
 */
using UnityEngine;

public class TankRush : TankBasic
{

   
}
