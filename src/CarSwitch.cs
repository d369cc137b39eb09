/*
 * Moves the saved bus choice one step through 1 to 4 and tells the object named Main to swap the
 * bus with a CarSwitch message.
 */
using UnityEngine;

public class CarSwitch : MonoBehaviour {

    public float BusNumber;

	void Start () 
    {
        BusNumber = PlayerPrefs.GetInt("SelectedBus");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void CarSwitchClick()
    {
        BusNumber = PlayerPrefs.GetInt("SelectedBus");
        // The ifs test the value read above, not the new one, so 4 becomes 1 without moving on
        // again.
        if (BusNumber == 1)
        {
            PlayerPrefs.SetInt("SelectedBus", 2);
        }
        if (BusNumber == 2)
        {
            PlayerPrefs.SetInt("SelectedBus", 3);
        }
        if (BusNumber == 3)
        {
            PlayerPrefs.SetInt("SelectedBus", 4);
        }
        if (BusNumber == 4)
        {
            PlayerPrefs.SetInt("SelectedBus", 1);
        }
    GameObject.Find("Main").SendMessage("CarSwitch");
    }
}
