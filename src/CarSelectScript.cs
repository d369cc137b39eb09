/*
 * Activates the one bus object that matches the saved SelectedBus value. CarSwitch hides all four
 * and runs Start again, so a newly saved choice replaces the old bus.
 */
using UnityEngine;

public class CarSelectScript : MonoBehaviour {

    public GameObject MC;
    public GameObject Bus1;
    public GameObject Bus2;
    public GameObject Bus3;
    public GameObject Bus4;
    public int BusNumber;

	// Use this for initialization
	void Start () 
    {
        BusNumber = PlayerPrefs.GetInt("SelectedBus");
        if (BusNumber == 1)
        {
            Bus1.SetActive(true);
        }
        if (BusNumber == 2)
        {
            Bus2.SetActive(true);
        }
        if (BusNumber == 3)
        {
            Bus3.SetActive(true);
        }
        if (BusNumber == 4)
        {
            Bus4.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    public void CarSwitch()
    {
        Bus1.SetActive(false);
        Bus2.SetActive(false);
        Bus3.SetActive(false);
        Bus4.SetActive(false);
        // Calling Start directly reads the preference again; a value outside 1 to 4 leaves every
        // bus hidden.
        Start();
    }
}
