/*
 * TankSiege adds nothing; all its behavior comes from TankBasic.
 */
using UnityEngine;

public class TankSiege : TankBasic
{

   
}
