/*
 * TankRangeDebuff adds nothing; all its behavior comes from TankBasic.
 */
using UnityEngine;

public class TankRangeDebuff : TankBasic
{

   
}
