/*
 * Turns a UI steering wheel from touch drags and feeds its value to a VehicleController. OnPress
 * records the touch's angle from screen-up around the wheel centre; each OnDrag adds the change
 * since the last touch to wheelAngle, clamps it to ±wheelAngleMax, rotates the widget and sends
 * the angle scaled to about -1..1. After release, Update eases the wheel back toward zero at
 * speedRotateBack degrees per second and stops once isReset is set, until the next press.
 */
using UnityEngine;

public class rotateSteer : MonoBehaviour
{
	public Camera camera;
	public VehicleController vhCont;
	public float wheelAngleScaledToOne;
	private Vector3 wheelCenter;
	private float wheelAngle;
	private float wheelOldAngle;
	private bool isReset;
	private bool isPressed;
	public float wheelAngleMax = 500f;
	public float speedRotateBack = 1000f;

	private void Start()
	{
		// Computed once, so drags are measured against where the wheel sat on screen at Start.
		this.wheelCenter = this.camera.WorldToScreenPoint(base.transform.position);
	}

	private void Update()
	{
		if (!this.isPressed && !this.isReset) {
			this.resetWheel();
		}
	}

	private void OnPress(bool isPressed)
	{
		this.isPressed = isPressed;
		Debug.Log(this.wheelCenter + "**********" + UICamera.lastTouchPosition);
		this.wheelOldAngle = Vector2.Angle(Vector2.up, new Vector3(UICamera.lastTouchPosition.x - this.wheelCenter.x, UICamera.lastTouchPosition.y - this.wheelCenter.y, 0f));
		this.isReset = false;
	}

	private void OnDrag(Vector2 delta)
	{
		if (this.isPressed) {
			this.doSteeringCalculations();
			this.doSteeringWidgetRotation();
			this.vhCont.updateSteerWheel(this.wheelAngleScaledToOne);
		}
	}

	private void doSteeringCalculations()
	{
		// Vector2.Angle is unsigned, 0 to 180, so which side of the centre the touch is on sets
		// the direction of the change.
		float touchAngle = Vector2.Angle(Vector2.up, new Vector3(UICamera.lastTouchPosition.x - this.wheelCenter.x, UICamera.lastTouchPosition.y - this.wheelCenter.y, 0f));
		// Touches within 5 pixels of the centre are skipped, where a tiny move can swing the angle
		// sharply.
		if (Vector2.Distance(new Vector2(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y), new Vector2(this.wheelCenter.x, this.wheelCenter.y)) > 5f) {
			if (UICamera.lastTouchPosition.x > this.wheelCenter.x) {
				this.wheelAngle -= touchAngle - this.wheelOldAngle;
			} else {
				this.wheelAngle += touchAngle - this.wheelOldAngle;
			}
		}
		if (this.wheelAngle > this.wheelAngleMax) {
			this.wheelAngle = this.wheelAngleMax;
		} else if (this.wheelAngle < -this.wheelAngleMax) {
			this.wheelAngle = -this.wheelAngleMax;
		}
		this.wheelOldAngle = touchAngle;
		this.log("Wheel Angle: " + this.wheelAngle);
	}

	private void doSteeringWidgetRotation()
	{
		base.transform.rotation = Quaternion.Euler(0f, 0f, this.wheelAngle);
		if (this.wheelAngle != 0f) {
			// The sign is flipped: wheelAngle 250 with max 500 sends -0.5, and the clamp at 500
			// sends -1.
			this.wheelAngleScaledToOne = -this.wheelAngle / this.wheelAngleMax;
		} else {
			this.wheelAngleScaledToOne = 0f;
		}
		this.log("Wheel Angle Scale To One: " + this.wheelAngleScaledToOne);
	}

	private void resetWheel()
	{
		if (!Mathf.Approximately(0f, this.wheelAngle)) {
			this.log("Resetting wheel angle: " + this.wheelAngle);
			this.doSteeringWidgetRotation();
			float step = this.speedRotateBack * Time.deltaTime;
			// When one frame's step would overshoot, the angle snaps to 0; the next Update takes
			// the else branch, sends 0 and sets isReset.
			if (Mathf.Abs(step) > Mathf.Abs(this.wheelAngle)) {
				this.wheelAngle = 0f;
				return;
			}
			if (this.wheelAngle > 0f) {
				this.wheelAngle -= step;
			} else {
				this.wheelAngle += step;
			}
			this.vhCont.updateSteerWheel(this.wheelAngleScaledToOne);
			return;
		} else {
			this.wheelAngle = 0f;
			this.wheelAngleScaledToOne = 0f;
			this.doSteeringWidgetRotation();
			this.vhCont.updateSteerWheel(this.wheelAngleScaledToOne);
			this.isReset = true;
		}
	}

	/// <summary>
	/// Leaves isReset false, so while not pressed the next Update runs resetWheel, finds the angle
	/// at 0 and sends 0 to the controller.
	/// </summary>
	public void reset()
	{
		this.wheelAngleScaledToOne = 0f;
		this.wheelAngle = 0f;
		this.wheelOldAngle = 0f;
		this.isReset = false;
		this.isPressed = false;
	}

	private void log(string info)
	{
	}
}
