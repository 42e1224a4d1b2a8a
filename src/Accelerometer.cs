/*
 * Turns raw device tilt into calibrated, scaled input with a per-axis dead zone.
 * SetCurrentValueAsZero stores an inverse rotation built from the current reading. GetAcceleration
 * applies that rotation, then the per-axis sensibility, then the dead zone. The calibration matrix
 * and sensibility both start as all zeros, so every reading is zero until SetCurrentValueAsZero
 * and SetSensibility have been called.
 */
using UnityEngine;

public static class Accelerometer
{
	static Vector3   deadZone;
    static Vector3   acceleration;
    static Vector3   sensibility;
    static Matrix4x4 calibrationMatrix;

    public static void SetCurrentValueAsZero(bool x, bool y, bool z)
    {
        Vector3 fixedAcceleration = Input.acceleration;
        
		if(!x) fixedAcceleration.x = 0;
		if(!y) fixedAcceleration.y = 0;
		if(!z) fixedAcceleration.z = 0;
        
		// Axes passed as false are zeroed first, so tilt on them is left out of the calibration;
		// the inverse maps the held pose onto Vector3.back.
		Quaternion rotateQuaternion = Quaternion.FromToRotation(Vector3.back, fixedAcceleration);
        calibrationMatrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, Vector3.one).inverse;
    }

    public static void SetDeadZone(float x, float y, float z)
    {
        deadZone.x = x;
        deadZone.y = y;
        deadZone.z = z;
    }

    public static void SetSensibility(float x, float y, float z)
    {
        sensibility.x = x;
        sensibility.y = y;
        sensibility.z = z;
    }

    public static Vector3 GetAcceleration()
    {
		// Fills the shared static field and returns a copy of it, since Vector3 is a struct.
		GetAcceleration(ref acceleration);
		return acceleration;
    }

	public static void GetAcceleration(ref Vector3 destinationVector)
	{
		destinationVector = calibrationMatrix.MultiplyVector(Input.acceleration);
        
		destinationVector.x *= sensibility.x;
		destinationVector.y *= sensibility.y;
		destinationVector.z *= sensibility.z;

        // The dead zone is inclusive and applied after scaling: with deadZone.x 0.1, values of 0.1
        // and -0.1 become 0, while 0.11 passes through.
        if(destinationVector.x >= -deadZone.x && destinationVector.x <= deadZone.x )
		destinationVector.x = 0.0f;

		if(destinationVector.y >= -deadZone.y && destinationVector.y <= deadZone.y )
		destinationVector.y = 0.0f;

        if(destinationVector.z >= -deadZone.z && destinationVector.z <= deadZone.z )
		destinationVector.z = 0.0f;
	}
}
