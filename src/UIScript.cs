/*
 * Pauses by zeroing the time scale, which stops scaled delta time, and shows the pause menu.
 */
using UnityEngine;

public class UIScript : MonoBehaviour {

    public GameObject PauseMenu;

    public void PauseClick()
    {
        Time.timeScale = 0;
        PauseMenu.SetActive(true);
    }
}
