/*
 * Each physics step, converts the rigidbody state of the object this component sits on into
 * readouts in degrees and scene units, which hud and mechanics read.
 */
using System;
using UnityEngine;

[Serializable]
public class flightData : MonoBehaviour
{
	public Transform helo;
	public float azimuth;
	public float pitch;
	public float roll;
	public float altitude;
	public float speed;
	public float speedHorizontal;
	public float speedVertical;
	public float speedPitch;
	public float speedRoll;
	public float speedYaw;
	public float fpvHorizontal;
	public float fpvVertical;
	
	public virtual void Start ()
	{
		helo = this.transform;
	}
	
	public virtual void FixedUpdate ()
	{
		Vector3 vel = helo.rigidbody.velocity;
		Vector3 relVel = this.transform.InverseTransformDirection (vel);
		Vector3 angVel = helo.rigidbody.angularVelocity;
		azimuth = helo.localEulerAngles.y % 360;
		pitch = helo.localRotation.eulerAngles.x;
		// Euler x runs 0 to 360, so x=10 becomes -10 and x=350 becomes 10; positive pitch
		// therefore means nose up.
		pitch = ((pitch <= 90) ? 0 - pitch : 360 - pitch);
		roll = helo.localRotation.eulerAngles.z;
		// Roll is folded the same way around 180: z=30 gives -30, and z=330 gives 30.
		roll = ((roll <= 180) ? 0 - roll : 360 - roll);
		altitude = helo.position.y - 0.48f;
		speed = 999;
		speedHorizontal = new Vector3 (vel.x, 0, vel.z).magnitude;
		speedVertical = vel.y;
		speedPitch = angVel.x * -1 * Mathf.Rad2Deg;
		speedRoll = angVel.z * -1 * Mathf.Rad2Deg;
		speedYaw = angVel.y * -1 * Mathf.Rad2Deg;
		// Flight path angles come from the velocity in the object's own frame; for example, local
		// velocity (1,0,1) gives 45 degrees horizontally.
		fpvHorizontal = Mathf.Atan2 (relVel.x, relVel.z) * Mathf.Rad2Deg;
		fpvVertical = Mathf.Atan2 (relVel.y, relVel.z) * Mathf.Rad2Deg;
	}
}
