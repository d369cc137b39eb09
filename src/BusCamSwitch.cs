using UnityEngine;

public class BusCamSwitch : MonoBehaviour {

    public GameObject MC;
    public GameObject BusSmoke;
    public WheelCollider FLW;

	// Use this for initialization
	void Start () {
        // This replaces any inspector value with the collider on the object named "WheelFL".
        FLW = GameObject.Find("WheelFL").GetComponent<WheelCollider>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// SendMessage reaches every component on MC that has a CameraSwitch method.
    /// </summary>
    public void CamSwitch()
    {
        MC.SendMessage("CameraSwitch");
    }
}
