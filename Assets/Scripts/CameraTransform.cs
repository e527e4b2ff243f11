/*
 * Drives this object's local rotation from Android sensors every frame, using the rotation-vector
 * quaternion when the device has one and otherwise smoothed accelerometer pitch and roll plus
 * magnetometer yaw. While blockYaw is set (about two seconds from Start, if
 * getRotationYawFromBeginning is on), it stores the current yaw minus rotationCorrection as an
 * offset. Every frame it then subtracts that offset from yaw, so the heading held at startup reads
 * as rotationCorrection. UseGyroscope and UseRotation each switch the other off.
 */
using UnityEngine;

[System.Serializable]
public class CameraTransform : MonoBehaviour {

	public bool repeat90Degrees;
	public bool getRotationYawFromBeginning = true;
	public float rotationCorrection = 45;

	float rotationDelta;
	float countdownRotation = 2;
	bool blockYaw;

	bool useGyroscope;
	bool useRotation;

	Quaternion rotFix;
	Vector3 deviceRot = Vector3.zero;
	Vector3 lastRotation = Vector2.zero;

	public bool isDebugMode;
	public GUIText debugText;
	public GUIText magneticText;

	public bool disableYaw;
	public bool disablePitch;
	public bool disableRoll = true;

	public virtual void Start () {
		
		debugText.enabled = false;
		magneticText.enabled = false;
		
		useRotation = SensorAndroid.hasRotationVector();

		if (useRotation)
			SensorAndroid.startRotation();
		else
		{
			SensorAndroid.startDeviceTiltSensors();
			SensorAndroid.startMagneticSensor();
		}
		
		countdownRotation = 2;
		blockYaw = getRotationYawFromBeginning;
	}

	public virtual void Update () 
	{
		if (Input.touchCount > 3)
			isDebugMode = true; // Activate debug mode when the user holds more than 3 fingers over the screen

		if (useRotation)
		{
			transform.localRotation = SensorAndroid.getNormalizedQuaternionFromRotation();

			if (Utils.isTablet)
			{
				Quaternion rot = transform.localRotation;
				Vector3 _angles = rot.eulerAngles;
				// Adds 90 degrees to the z (roll) angle on tablets before any yaw handling.
				_angles.z += 90;
				rot.eulerAngles = _angles;
				transform.localRotation = rot;
			}
		} 
		else 
		{
			Vector3 magneticValue = SensorAndroid.getMagneticData();
			float yaw			  = Mathf.Atan2(magneticValue.x, magneticValue.z) * Mathf.Rad2Deg;
			deviceRot 			  = SensorAndroid.getDeviceTilt();
			
			// Each axis moves 10% of the way toward its target per frame. For example,
			// acceleration.z of -0.5 gives a pitch target of 50 degrees.
			lastRotation.x = !disablePitch ? Mathf.LerpAngle(lastRotation.x, -Input.acceleration.z * 100, 0.1f) : 0;
			lastRotation.z = !disableRoll  ? Mathf.LerpAngle(lastRotation.z,  Input.acceleration.y * 100, 0.1f) : 0;
			lastRotation.y = !disableYaw   ? Mathf.LerpAngle(lastRotation.y, yaw, 0.1f) : 0;

			transform.localRotation = Quaternion.Euler(lastRotation.x, lastRotation.y, lastRotation.z);
		}
		
		if (blockYaw) 
		{
			// With yaw 100 and rotationCorrection 45, rotationDelta becomes 55. The offset keeps
			// refreshing until the countdown runs out.
			rotationDelta = transform.localRotation.eulerAngles.y - rotationCorrection;
			
			if (countdownRotation > 0)
				countdownRotation -= Time.deltaTime;
			else
				blockYaw = false;
		}
		
		float yAngle = 0;

		if (repeat90Degrees) 
		{
			yAngle = transform.localRotation.eulerAngles.y;
			// Adding 360 keeps the operand positive, because C# % keeps the sign of a negative
			// left side.
			yAngle = yAngle - rotationDelta + 360;
			// Folds yaw into [-45, 45). For example, yaw 100 with delta 10 gives 450 % 90 = 0,
			// then -45.
			yAngle = yAngle % 90 - 45;
			
			Quaternion rot = transform.localRotation;
			Vector3 _angles = rot.eulerAngles;
			_angles.y = yAngle;
			rot.eulerAngles = _angles;
			transform.localRotation = rot;
		} 
		else 
		{
			yAngle = transform.localRotation.eulerAngles.y;
			yAngle = yAngle - rotationDelta + 360;
			yAngle = yAngle % 360;

			Quaternion rot = transform.localRotation;
			Vector3 _angles = rot.eulerAngles;
			_angles.y = yAngle;
			rot.eulerAngles = _angles;
			transform.localRotation = rot;
		}
	}

	public virtual void UseGyroscope(bool enabled) 
	{
		if (useGyroscope != enabled) 
		{
			useGyroscope = enabled;

			if (useGyroscope) 
			{
				// Each toggle sets its own field before calling the other, so the nested call only
				// stops its own sensor and does not recurse back.
				UseRotation(false);
				SensorAndroid.startGyro();
			} 
			else 
			{
				SensorAndroid.stopGyro();
			}
		}
	}

	public virtual void UseRotation(bool enabled) 
	{
		if (useRotation != enabled)
		{
			useRotation = enabled;
			
			if (useRotation)
			{
				UseGyroscope(false);
				SensorAndroid.startRotation();
			}
			else
			{
				SensorAndroid.stopRotation();
			}
		}
	}

	public virtual void OnGUI()
	{
	}
}
