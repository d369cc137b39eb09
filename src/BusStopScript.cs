/*
 * Handles a bus stop. The first time a collider whose root is tagged Bus enters the trigger, the
 * bus is stopped and placed on the CrossWalk pose, the parking GUI appears, and
 * PassangerEnterDelay moves the passenger. While HandBreak is set, Update sends HandBrakeDown to
 * the object named Main every frame. When the parking circle fills, it sends HandBrakeDown and
 * then HandBrakeUp and disables this component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BusStopScript : MonoBehaviour {

	// Use this for initialization
    public GameObject Passenger1;
    public GameObject Main;
    public Image ParkingP;
    public Image PakingCircle;
    public GameObject P_Gui;
    public GameObject CrossWalk;
    public bool HandBreak = false;
    public bool HB_UP_Once;
    public bool Parking;
    public bool PassangerPick1 = false;
    public GameObject MapCam;

	void Start () 
	{
	
	}
	
	// Update is called once per frame
    void Update()
    {
        if (HandBreak)
        {
           
            GameObject.Find("Main").SendMessage("HandBrakeDown");
           
        }
        if (!HandBreak)
        {
        }
        if (Parking)
        {

            // The fill grows by 0.01 per frame, not per second, so it takes 100 frames: about 1.7
            // s at 60 fps.
            PakingCircle.fillAmount += 0.01f;
        }
        if (PakingCircle.fillAmount >= 1f)
        {
            Parking = false;
            PakingCircle.fillAmount = 0f;
            P_Gui.SetActive(false);
            GameObject.Find("Main").SendMessage("HandBrakeDown");
            GameObject.Find("Main").SendMessage("HandBrakeUp");

            GetComponent<BusStopScript>().enabled = false;
        }
       
    }
    public void PassIn()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        
        // PassangerPick1 makes the stop fire only once; later entries are ignored.
        if(other.collider.transform.root.tag == "Bus" && !PassangerPick1)
        {
            PassangerPick1 = true;
            P_Gui.SetActive(true);
            HandBreak = true;
            other.collider.transform.root.rigidbody.velocity = new Vector3(0, 0, 0);
            other.transform.root.rigidbody.isKinematic = true;
            // The bus is lifted 0.25 above the CrossWalk point, and its rotation copies the
            // CrossWalk's local angles.
            other.collider.transform.root.position = new Vector3(CrossWalk.transform.position.x, CrossWalk.transform.position.y + 0.25f, CrossWalk.transform.position.z);
            other.collider.transform.root.eulerAngles = CrossWalk.transform.localEulerAngles;
            other.transform.root.rigidbody.isKinematic = false;

            Parking = true;
            StartCoroutine(PassangerEnterDelay());
           
        }
    }

    IEnumerator PassangerEnterDelay()
    {
        // The passenger's spline movement starts after 2 s. After another 2.5 s, 4.5 s after
        // arrival, the passenger is hidden and HandBreak is cleared.
        yield return new WaitForSeconds(2f);     Passenger1.GetComponent<SWS.splineMove>().enabled = true;
        yield return new WaitForSeconds(2.5f);
        GameObject.Find("ThankYou").audio.Play();
        Passenger1.SetActive(false);    HandBreak = false;
            GameObject.FindGameObjectWithTag("Bus").transform.root.rigidbody.isKinematic = false;

    }
}
