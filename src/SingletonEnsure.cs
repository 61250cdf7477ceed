/*
 * Runs SingletonMonoBehaviour.Ensure once, when this component awakes.
 */
using UnityEngine;

public class SingletonEnsure : MonoBehaviour
{
    void Awake()
    {
        SingletonMonoBehaviour.Ensure();
    }
}
