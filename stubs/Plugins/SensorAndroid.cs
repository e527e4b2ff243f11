// Stand-in for the phone's sensors plug-in for Android, which can't run here: it reports the orientation that the
// host sets (Unity's Euler angles in degrees: pitch about x, yaw about y, roll about z).
using UnityEngine;

public static class SensorAndroid
{
	private static Vector3 _orientation;

	public static void SetOrientation(float pitch, float yaw, float roll)
	{
		_orientation = new Vector3(pitch, yaw, roll);
	}

	public static bool hasRotationVector() { return true; }
	public static void startRotation() { }
	public static void stopRotation() { }
	public static void startGyro() { }
	public static void stopGyro() { }
	public static void startDeviceTiltSensors() { }
	public static void startMagneticSensor() { }

	public static Quaternion getNormalizedQuaternionFromRotation()
	{
		return Quaternion.Euler(_orientation.x, _orientation.y, _orientation.z);
	}

	public static Vector3 getDeviceTilt()
	{
		return _orientation;
	}

	// The magnetic field's direction in the horizontal plane, from which the heading (yaw) is read.
	public static Vector3 getMagneticData()
	{
		float yaw = _orientation.y * Mathf.Deg2Rad;
		return new Vector3(Mathf.Sin(yaw), 0, Mathf.Cos(yaw));
	}
}
