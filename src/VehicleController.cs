using UnityEngine;

/// <summary>
/// The vehicle's drive. It keeps the steering, throttle and brake inputs and applies them to its
/// wheel colliders each physics step; its triggers move the level from the pickup to the park.
/// </summary>
public class VehicleController : MonoBehaviour
{
	public WheelCollider[] frontWheels;
	public WheelCollider[] rearWheels;
	public float maxSteerAngle = 30f;
	public float maxMotorTorque = 1500f;
	public float maxBrakeTorque = 3000f;
	private float steer;
	private float vert;
	private float brake;

	/// <summary>
	/// Steering from the wheel widget, -1 to 1.
	/// </summary>
	public void updateSteerWheel(float value)
	{
		steer = value;
	}

	public void updateVert(float value)
	{
		vert = value;
	}

	public void updateBrake(float value)
	{
		brake = value;
	}

	private void FixedUpdate()
	{
		foreach (WheelCollider wheel in frontWheels) {
			wheel.steerAngle = steer * maxSteerAngle;
		}
		// moveDic is the gear: 1 drives forward, -1 backward.
		foreach (WheelCollider wheel in rearWheels) {
			wheel.motorTorque = vert * GameConstant.moveDic * maxMotorTorque;
			wheel.brakeTorque = brake * maxBrakeTorque;
		}
	}

	/// <summary>
	/// The coal is picked up at "GetCoal", and parking at "park" after the pickup wins. VehicleUI's
	/// LateUpdate acts on both.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.name == "GetCoal" && GameConstant.currentObj == 0) {
			GameConstant.currentObj = 1;
		} else if (other.name == "park" && GameConstant.currentObj == 1) {
			GameConstant.winner = true;
		}
	}
}
