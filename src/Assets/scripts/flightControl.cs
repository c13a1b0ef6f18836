/*
 * Turns keyboard and mouse input into control values between -1 and 1 in public fields, which
 * other components on the helicopter read in their physics step. Update handles the per-frame key
 * toggles; FixedUpdate refreshes the axes.
 */
using System;
using UnityEngine;

[Serializable]
public class flightControl : MonoBehaviour
{
	public bool useMouse = true;
	private String key_collective_up = "w";
	private String key_collective_down = "s";
	private String key_yaw_right = "d";
	private String key_yaw_left = "a";
	public float controlPitchReal;
	public float controlRollReal;
	public float controlPitch;
	public float controlRoll;
	public float controlYaw;
	public float controlCollective;
	
	public virtual void Update ()
	{
		// The cursor is locked again every frame, so mouse deltas keep coming even if the lock was
		// released.
		Screen.lockCursor = true;
		if (Input.GetKeyDown ("r")) {
			// Pressing R reloads the current scene, which restarts the flight.
			Application.LoadLevel (Application.loadedLevel);
		}
		if (Input.GetKeyDown ("i")) {
			useMouse = !useMouse;
		}
	}
	
	public virtual void FixedUpdate ()
	{
		if (useMouse) {
			this.controlRoll = Mathf.Clamp (Input.GetAxis ("Mouse X"), -1, 1);
			// Mouse Y is inverted, so moving the mouse up gives a negative pitch input.
			this.controlPitch = Mathf.Clamp (Input.GetAxis ("Mouse Y") * -1, -1, 1);
		} else {
			this.controlRoll = Input.GetAxis ("Horizontal");
			this.controlPitch = Input.GetAxis ("Vertical");
		}
		// Yaw is reset to 0 each step, so releasing the keys stops the input; if both keys are
		// held, right wins.
		this.controlYaw = 0;
		if (Input.GetKey (this.key_yaw_right)) {
			this.controlYaw = 1;
		} else {
			if (Input.GetKey (this.key_yaw_left)) {
				this.controlYaw = -1;
			}
		}
		// Collective follows the same pattern: it is 0 unless W or S is held, and W takes
		// priority.
		this.controlCollective = 0;
		if (Input.GetKey (this.key_collective_up)) {
			this.controlCollective = 1;
		} else {
			if (Input.GetKey (this.key_collective_down)) {
				this.controlCollective = -1;
			}
		}
	}
}
