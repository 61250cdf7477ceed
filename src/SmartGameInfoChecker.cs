/*
 * Logs GameInfo.singleton's Version once, when this component awakes.
 */
using UnityEngine;

public class SmartGameInfoChecker : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("GameInfo Versing : " + GameInfo.singleton.Version);
    }
}
