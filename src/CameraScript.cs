/*
 * Swaps the two camera objects by flipping each one's active state; a second call restores them.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

    public GameObject Cam1, Cam2;

    public void CameraSwitch()
    {
        Cam1.SetActive(!Cam1.activeSelf);
        Cam2.SetActive(!Cam2.activeSelf);
    }
}
