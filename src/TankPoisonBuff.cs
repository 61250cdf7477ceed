/*
 * TankPoisonBuff adds nothing; all its behavior comes from TankBasic.
 */
using UnityEngine;

public class TankPoisonBuff : TankBasic
{

   
}
