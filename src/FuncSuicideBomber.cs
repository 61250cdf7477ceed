/*
 * An iTankFunction subclass that declares nothing further.
 */
using UnityEngine;

public class FuncSuicideBomber : iTankFunction {
}
