/*
 * Drives the heads-up display. Start finds the helicopter's flightData, mechanics and
 * flightControl components, the HUD child objects and two UI texts by name; it stores each moving
 * part's starting pose and derives scales from the helicopter camera's field of view. Update runs
 * every frame: it writes the text readouts, then moves the pitch ladder, the roll indicators and
 * the flight path marker relative to those stored poses. A missing name makes Find return null,
 * and later accesses then fail.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class hud : MonoBehaviour
{
	private flightData heloFlightData;
	private mechanics heloMechanics;
	private flightControl heloFlightControl;
	private Transform hud_cam;
	private Transform hud_light;
	private Transform hud_aoa;
	private Transform hud_aoa_level;
	private Transform hud_roll_level;
	private Transform hud_fpv;
	private Transform hud_boresight;
	private TextMesh hud_pitch_reader;
	private TextMesh hud_azimuth;
	private TextMesh hud_roll_reader;
	private TextMesh hud_alt_reader;
	private TextMesh hud_speed_reader;
	private TextMesh hud_vspeed_reader;
	private Text flightModelText;
	private Text inputMethodText;
	private Quaternion hud_aoa_baseRot;
	private Vector3 hud_aoa_level_basePos;
	private Quaternion hud_roll_level_baseRot;
	private Vector3 hud_fpv_basePos;
	private float hud_fpv_angle_max_horizontal;
	private float hud_fpv_angle_max_vertical;
	
	public virtual void Start ()
	{
		heloMechanics = (mechanics)GameObject.Find ("helo").transform.GetComponent (typeof(mechanics));
		heloFlightData = (flightData)GameObject.Find ("helo").transform.GetComponent (typeof(flightData));
		heloFlightControl = (flightControl)GameObject.Find ("helo").transform.GetComponent (typeof(flightControl));
		var heloCam = (Camera)GameObject.Find ("helo/cam").GetComponent (typeof(Camera));
		var hudCam = (Camera)this.transform.Find ("cam").GetComponent (typeof(Camera));
		// Half the HUD camera's view height is made equal to tan(fov/2) at distance 1.25, so HUD
		// offsets line up with world directions seen by the helicopter camera; a 60 degree fov
		// gives 1.25*0.577 = 0.722.
		hudCam.orthographicSize = 1.25f * Mathf.Tan (heloCam.fieldOfView / 2 * Mathf.Deg2Rad);
		this.hud_cam = this.transform.Find ("cam");
		this.hud_light = this.transform.Find ("light");
		this.hud_aoa = this.transform.Find ("aoa");
		this.hud_aoa_level = this.transform.Find ("aoa/level");
		this.hud_fpv = this.transform.Find ("fpv");
		this.hud_boresight = this.transform.Find ("boresight");
		this.hud_roll_level = this.transform.Find ("roll/level");
		this.hud_pitch_reader = (TextMesh)this.transform.Find ("pitch-reader").GetComponent (typeof(TextMesh));
		this.hud_azimuth = (TextMesh)this.transform.Find ("azimuth").GetComponent (typeof(TextMesh));
		this.hud_roll_reader = (TextMesh)this.transform.Find ("roll-reader").GetComponent (typeof(TextMesh));
		this.hud_alt_reader = (TextMesh)this.transform.Find ("alt-reader").GetComponent (typeof(TextMesh));
		this.hud_speed_reader = (TextMesh)this.transform.Find ("speed-reader").GetComponent (typeof(TextMesh));
		this.hud_vspeed_reader = (TextMesh)this.transform.Find ("vspeed-reader").GetComponent (typeof(TextMesh));
		flightModelText = (Text)GameObject.Find ("flightModel").GetComponent (typeof(Text));
		inputMethodText = (Text)GameObject.Find ("inputMethod").GetComponent (typeof(Text));
		// The base poses are saved so that Update sets absolute offsets from them rather than
		// adding to last frame's values.
		this.hud_aoa_baseRot = this.hud_aoa.localRotation;
		this.hud_aoa_level_basePos = this.hud_aoa_level.localPosition;
		this.hud_roll_level_baseRot = hud_roll_level.localRotation;
		this.hud_fpv_basePos = this.hud_fpv.localPosition;
		// These are the half-extents of the view at unit distance; with a 60 degree fov and a 16:9
		// aspect they are 0.577 vertically and 1.026 horizontally.
		this.hud_fpv_angle_max_vertical = Mathf.Tan (heloCam.fieldOfView / 2 * Mathf.Deg2Rad);
		this.hud_fpv_angle_max_horizontal = this.hud_fpv_angle_max_vertical * heloCam.aspect;
	}
	
	public virtual void Update ()
	{
		// Rounding can give 360, which the modulo turns into 000; the "000" format zero-pads, so 5
		// shows as 005.
		hud_azimuth.text = "AZT\n" + (Mathf.Round (heloFlightData.azimuth) % 360).ToString ("000");
		hud_pitch_reader.text = heloFlightData.pitch.ToString ("000.00") + " PITCH";
		hud_roll_reader.text = heloFlightData.roll.ToString ("000.00") + " ROLL ";
		hud_alt_reader.text = "ALT " + heloFlightData.altitude.ToString ("0000.00");
		hud_speed_reader.text = "SPD " + heloFlightData.speedHorizontal.ToString ("000.00");
		hud_vspeed_reader.text = "VSPD " + heloFlightData.speedVertical.ToString ("000.00");
		flightModelText.text = "flight model:\n" + (heloMechanics.flightModelSimple ? "simple" : "advanced");
		inputMethodText.text = "input method:\n" + (heloFlightControl.useMouse ? "mouse" : "joystick");
		// AOA level
		var pitch = this.hud_aoa_level_basePos.y - heloFlightData.pitch / 36;
		var aoaLevelPos = hud_aoa_level.localPosition;
		aoaLevelPos.y = pitch;
		hud_aoa_level.localPosition = aoaLevelPos;
		// AOA roll level
		var roll = this.hud_aoa_baseRot.eulerAngles.z + heloFlightData.roll;
		var aoaRot = hud_aoa.localRotation;
		var aoaEuler = aoaRot.eulerAngles;
		aoaEuler.z = roll;
		aoaRot.eulerAngles = aoaEuler;
		hud_aoa.localRotation = aoaRot;
		// Global roll level
		var hud_roll = this.hud_roll_level_baseRot.eulerAngles.y - heloFlightData.roll;
		var rollLevelRot = hud_roll_level.localRotation;
		var rollLevelEuler = rollLevelRot.eulerAngles;
		rollLevelEuler.y = hud_roll;
		rollLevelRot.eulerAngles = rollLevelEuler;
		hud_roll_level.localRotation = rollLevelRot;
		// FPV
		var fpvHorizontal = heloFlightData.fpvHorizontal;
		var fpvVertical = heloFlightData.fpvVertical;
		// The clamp stays just short of 90 degrees so the tangent stays finite.
		fpvHorizontal = Mathf.Clamp (fpvHorizontal, -89.999f, 89.999f);
		fpvVertical = Mathf.Clamp (fpvVertical, -89.999f, 89.999f);
		// The tangent turns the angle into an offset on a plane at unit distance, which is the
		// same geometry used for the camera size and the limits.
		fpvHorizontal = Mathf.Tan (fpvHorizontal * Mathf.Deg2Rad);
		fpvVertical = Mathf.Tan (fpvVertical * Mathf.Deg2Rad);
		// The clamp holds the marker at the edge of the view when the flight path lies outside it;
		// with a 60 degree fov, a 40 degree vertical angle (tan 0.839) is cut to 0.577.
		fpvHorizontal = Mathf.Clamp (fpvHorizontal, hud_fpv_angle_max_horizontal * -1, hud_fpv_angle_max_horizontal);
		fpvVertical = Mathf.Clamp (fpvVertical, hud_fpv_angle_max_vertical * -1, hud_fpv_angle_max_vertical);
		// Multiplying by the same 1.25 used for orthographicSize turns the unit-distance offsets
		// into HUD units.
		fpvHorizontal *= 1.25f;
		fpvVertical *= 1.25f;
		this.hud_fpv.localPosition = this.hud_fpv_basePos + new Vector3 (fpvHorizontal, fpvVertical, 0);
	}
}
