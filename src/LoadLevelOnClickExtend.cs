/*
 * Loads the scene named by levelName when LoadScene is called, and does nothing if the name is
 * null or empty.
 */
using UnityEngine;

public class LoadLevelOnClickExtend : MonoBehaviour
{
    public string levelName;

    public void LoadScene()
    {
        if( !string.IsNullOrEmpty( levelName ) )
        {
            Application.LoadLevel(levelName);
        }
    }
}
