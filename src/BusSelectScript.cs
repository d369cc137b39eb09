/*
 * On start, removes banner ads and activates the bus that matches the BusNumber set in the
 * inspector. Escape calls PauseClick on the object named UIScript.
 */
using UnityEngine;

public class BusSelectScript : MonoBehaviour 
{

	// Use this for initialization
    public GameObject Bus1;
    public GameObject Bus2;
    public GameObject Bus3;
    public GameObject Bus4;
    public GameObject Bus4Tires;
    public GameObject OriginalTires;
    public float BusNumber;
	void Start () 
	{
        PelderixAdSdk.MelrovikAds.destroyBanners();
        // A BusNumber other than 1 to 4 activates nothing.
        if(BusNumber == 1)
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
            // Bus 4 has its own tire set, so the shared tires are switched off.
            Bus4.SetActive(true);
            OriginalTires.SetActive(false);
            Bus4Tires.SetActive(true);
        }
	}
	
	// Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject.Find("UIScript").GetComponent<UIScript>().PauseClick();
        }
    }
}
