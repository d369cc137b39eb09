/*
 * Reads the saved SelectedBus number on start, where a missing key gives 0, then runs BusMech,
 * which tests whether the x position of MC lies between -1 and 5.
 */
using UnityEngine;

public class BusMechanics : MonoBehaviour {

    public GameObject MC;
    public float BusNumber;

    public GameObject Bus1;
    public GameObject Bus2;
    public GameObject Bus3;
    public GameObject Bus4;
    public GameObject CurrBus;
    
    

    void Start()
    {
        BusNumber = PlayerPrefs.GetInt("SelectedBus");
        BusMech();
    }

    void Update()
    {
        
    }

    void BusMech()
    {
        if(MC.transform.position.x >= -1f)
        {
            if(MC.transform.position.x <= 5f)
            {
            }
        }
    }

}
