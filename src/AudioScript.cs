/*
 * Destroys its own game object on the first frame that runs in a scene whose name contains Level.
 */
using UnityEngine;

public class AudioScript : MonoBehaviour {
    static bool AudioBegin = false;
 
    void Awake () 
    {
    }
 
    void Update () {

        if (Application.loadedLevelName.Contains("Level"))
        {
            Destroy(gameObject);
        }
    }
}
