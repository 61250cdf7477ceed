/*
 * TankSniper adds nothing; all its behavior comes from TankBasic.
 */
using UnityEngine;

public class TankSniper : TankBasic
{

   
}
