/*
 * TankAbsorb adds nothing; all its behavior comes from TankBasic.
 */
using UnityEngine;

public class TankAbsorb : TankBasic
{

   
}
