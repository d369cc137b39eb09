/*
 * Sets both rear wheel colliders' brake torque to HandBrakeTorque when the brake goes down, and
 * back to zero when it comes up.
 */
using UnityEngine;

public class HandBrakeScript : MonoBehaviour {

    public WheelCollider RLW, RRW;
    public float HandBrakeTorque;

    public void HandBrakeDown()
    {
        RLW.brakeTorque = HandBrakeTorque;
        RRW.brakeTorque = HandBrakeTorque;
    }
    public void HandBrakeUp()
    {
        RLW.brakeTorque = 0;
        RRW.brakeTorque = 0;
    }
}
