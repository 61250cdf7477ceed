/*
 * Tank type that adds no behaviour of its own beyond TankBasic.
 */
using UnityEngine;

public class TankGuard : TankBasic
{

   
}
