/*
 * Applies the helicopter's flight physics. Each physics step it reads control inputs from
 * flightControl and the flight state from flightData on the same object, and builds four lift
 * coefficients (front, back, left, right) from collective, cyclic and, in the advanced model, a
 * levelling term. It then pushes the rigidbody along each swashplate child's up direction at that
 * child's position; yaw is a separate direct torque. Start must run before FixedUpdate, because it
 * fetches the components and the rotor/swashplate children.
 */
using System;
using UnityEngine;

[Serializable]
public class mechanics : MonoBehaviour
{
	public bool flightModelSimple = true;
	private float bodyMass = 1000f;
	private float enginePower;
	private float engineTorque;
	private Transform swashplateFront;
	private Transform swashplateBack;
	private Transform swashplateLeft;
	private Transform swashplateRight;
	private float swashplateCollective;
	private float swashplateCollectiveMin = -2;
	private float swashplateCollectiveMax = 2;
	private float swashplateCyclicMax = 1;
	private Transform helo;
	private Transform rotor;
	private flightControl heloControl;
	private flightData heloFlightData;
	
	public mechanics ()
	{
		// Engine power is the weight of bodyMass at 9.81 gravity, split into quarters later.
		this.enginePower = 9.81f * this.bodyMass;
		this.engineTorque = Mathf.PI;
	}
	
	public virtual void Start ()
	{
		heloControl = (flightControl)this.transform.GetComponent (typeof(flightControl));
		heloFlightData = (flightData)this.transform.GetComponent (typeof(flightData));
		helo = this.transform;
		rotor = this.transform.Find ("rotor");
		swashplateFront = this.transform.Find ("rotor/swashplateFront");
		swashplateBack = this.transform.Find ("rotor/swashplateBack");
		swashplateLeft = this.transform.Find ("rotor/swashplateLeft");
		swashplateRight = this.transform.Find ("rotor/swashplateRight");
	}
	
	public virtual void Update ()
	{
		// The toggle is read in Update because GetKeyDown reports a press only for the frame it
		// happens in.
		if (Input.GetKeyDown ("f")) {
			flightModelSimple = !flightModelSimple;
		}
	}
	
	public virtual void FixedUpdate ()
	{
		float frontCyclicCoeff = 1;
		float backCyclicCoeff = 1;
		float leftCyclicCoeff = 1;
		float rightCyclicCoeff = 1;
		// While a key is held, collective moves 1 unit per second within -2..2; once released, it
		// returns toward 0 at the same rate. The 0 bound in the return clamps stops it from
		// overshooting, so 0.01 with a 0.02 step lands exactly on 0.
		if (heloControl.controlCollective > 0) {
			swashplateCollective = Mathf.Clamp (swashplateCollective + Time.deltaTime, swashplateCollectiveMin, swashplateCollectiveMax);
		} else {
			if (heloControl.controlCollective < 0) {
				swashplateCollective = Mathf.Clamp (swashplateCollective - Time.deltaTime, swashplateCollectiveMin, swashplateCollectiveMax);
			} else {
				if (swashplateCollective > 0) {
					swashplateCollective = Mathf.Clamp (swashplateCollective - Time.deltaTime, 0, swashplateCollectiveMax);
				} else {
					if (swashplateCollective < 0) {
						swashplateCollective = Mathf.Clamp (swashplateCollective + Time.deltaTime, swashplateCollectiveMin, 0);
					}
				}
			}
		}
		// Collective raises or lowers all four lift points equally; at +2 each coefficient is 3,
		// and at -2 it is -1, which gives downward force.
		frontCyclicCoeff += swashplateCollective;
		backCyclicCoeff += swashplateCollective;
		leftCyclicCoeff += swashplateCollective;
		rightCyclicCoeff += swashplateCollective;
		// The signed square keeps the key's ±1, so yaw is an angular acceleration of ±pi that does
		// not depend on mass.
		helo.rigidbody.AddRelativeTorque (new Vector3 (0, engineTorque * heloControl.controlYaw * Mathf.Abs (heloControl.controlYaw), 0), ForceMode.Acceleration);
		float dCoeff = heloControl.controlPitch;
		float rCoeff = heloControl.controlRoll;
		// Cyclic adds to one side and subtracts from the opposite side, so total lift is unchanged
		// and only the tilting moment varies.
		if (this.flightModelSimple) {
			frontCyclicCoeff += swashplateCyclicMax * dCoeff;
			backCyclicCoeff += swashplateCyclicMax * dCoeff * -1;
			leftCyclicCoeff += swashplateCyclicMax * rCoeff;
			rightCyclicCoeff += swashplateCyclicMax * rCoeff * -1;
		} else {
			// The advanced model squares the input but keeps its sign, which softens small inputs:
			// 0.5 becomes 0.25.
			dCoeff *= Mathf.Abs (dCoeff);
			rCoeff *= Mathf.Abs (rCoeff);
			frontCyclicCoeff += swashplateCyclicMax * dCoeff;
			backCyclicCoeff += swashplateCyclicMax * dCoeff * -1;
			leftCyclicCoeff += swashplateCyclicMax * rCoeff;
			rightCyclicCoeff += swashplateCyclicMax * rCoeff * -1;
			// Self-levelling term: at pitch 20, (20/-100) squared with its sign is -0.04, taken
			// off the front and added to the back, which pushes against the tilt.
			float pitchAngleCoeff = heloFlightData.pitch / -100;
			float rollAngleCoeff = heloFlightData.roll / -100;
			pitchAngleCoeff *= Mathf.Abs (pitchAngleCoeff);
			rollAngleCoeff *= Mathf.Abs (rollAngleCoeff);
			frontCyclicCoeff += pitchAngleCoeff;
			backCyclicCoeff += pitchAngleCoeff * -1;
			leftCyclicCoeff += rollAngleCoeff;
			rightCyclicCoeff += rollAngleCoeff * -1;
		}
		float liftCoeff = 1;
		// Within 5 units of the ground, lift rises by up to 25%; at altitude 2.5, (0.5) squared *
		// 0.25 adds 0.0625.
		float dRange = 1 - heloFlightData.altitude / 5;
		dRange = Mathf.Clamp (dRange, 0, 1);
		dRange *= dRange;
		liftCoeff += dRange * 0.25f;
		// Horizontal speed adds up to 25% more lift, reaching it at 20; speed 10 adds 0.0625.
		float fRange = heloFlightData.speedHorizontal / 20;
		fRange = Mathf.Clamp (fRange, 0, 1);
		fRange *= fRange;
		liftCoeff += fRange * 0.25f;
		// Each point gets a quarter, so with all coefficients at 1 the total upward force equals
		// enginePower.
		float impulse = enginePower * liftCoeff / 4;
		// Using each swashplate's own up direction makes rotor tilt tilt the thrust, and unequal
		// forces at offset points produce the pitch and roll torque.
		helo.rigidbody.AddForceAtPosition (swashplateFront.up * impulse * frontCyclicCoeff, swashplateFront.position, ForceMode.Force);
		helo.rigidbody.AddForceAtPosition (swashplateBack.up * impulse * backCyclicCoeff, swashplateBack.position, ForceMode.Force);
		helo.rigidbody.AddForceAtPosition (swashplateLeft.up * impulse * leftCyclicCoeff, swashplateLeft.position, ForceMode.Force);
		helo.rigidbody.AddForceAtPosition (swashplateRight.up * impulse * rightCyclicCoeff, swashplateRight.position, ForceMode.Force);
		// The four coefficients are logged on every physics step.
		print (" F: " + frontCyclicCoeff + " B: " + backCyclicCoeff + " L: " + leftCyclicCoeff + " R: " + rightCyclicCoeff);
	}
}
