/*
 * Spins four wheel meshes each frame from their WheelColliders' rpm, and turns the two front
 * meshes to follow half of the front colliders' steer angle.
 */
using UnityEngine;

public class Bus2TireRotation : MonoBehaviour {

	// Use this for initialization
    public WheelCollider FLW, FRW, RLW, RRW;
    public GameObject FL, FR, RL, RR;
    public float RotationFactor;
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () {

        // The yaw is half the steer angle minus the current z angle, so steering 30 with z at 0
        // gives 15.
        FL.transform.localEulerAngles = new Vector3(FL.transform.localEulerAngles.x, FLW.steerAngle * 0.5f - FL.transform.localEulerAngles.z, FL.transform.localEulerAngles.z);
        FR.transform.localEulerAngles = new Vector3(FR.transform.localEulerAngles.x, FRW.steerAngle * 0.5f - FR.transform.localEulerAngles.z, FR.transform.localEulerAngles.z);


        // rpm / 60 * 360 * deltaTime is degrees for this frame: 120 rpm is 720 degrees a second,
        // or 14.4 at deltaTime 0.02, then scaled by RotationFactor. The rear left wheel uses the
        // opposite sign.
        FL.transform.Rotate(FLW.rpm * 1f / 60f * 360 * Time.deltaTime * RotationFactor, 0, 0);
        FR.transform.Rotate(FRW.rpm * 1f / 60f * 360 * Time.deltaTime * RotationFactor, 0, 0);
        RL.transform.Rotate(RLW.rpm * -1f / 60f * 360 * Time.deltaTime * RotationFactor, 0, 0);
        RR.transform.Rotate(RRW.rpm * 1f / 60f * 360 * Time.deltaTime * RotationFactor, 0, 0);
    }
}
