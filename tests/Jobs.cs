// Each test loads the example's scene and plays input lines through its loop, as the program does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class Jobs
{
	/// <summary>
	/// This is half the height that the stub camera's 60-degree view spans at 1.25 units out;
	/// FpvStaysWithinTheCameraView multiplies it by the 16/9 aspect to get the half width.
	/// </summary>
	static readonly float viewTop = 1.25f * MathF.Tan (MathF.PI / 6);
	readonly StringWriter output = new StringWriter ();
	readonly StringWriter log = new StringWriter ();

	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets fresh writers and a freshly
	/// loaded scene; Load's "400 buildings" line lands in output first.
	/// </summary>
	public Jobs ()
	{
		Console.SetOut (this.output);
		Console.SetError (this.log);
		Program.Load ();
	}

	// The HUD line that the input line printed.
	String Play (String line)
	{
		Program.Play (line);
		// Program.Play writes the HUD line after all its steps, so even when a step reloads the
		// scene and prints the building count, the HUD line is still the last one.
		return this.output.ToString ().TrimEnd ().Split ('\n')[^1];
	}

	String LastLog () => this.log.ToString ().TrimEnd ().Split ('\n')[^1];

	/// <summary>
	/// When the pattern misses, Groups[1].Value is empty and float.Parse throws, which fails the
	/// test.
	/// </summary>
	static float Read (String hud, String pattern) => float.Parse (Regex.Match (hud, pattern).Groups[1].Value, CultureInfo.InvariantCulture);

	/// <summary>
	/// The helicopter is looked up anew on each call, because Program.Load builds new objects and
	/// components taken before a reload belong to the old scene.
	/// </summary>
	static T Helo<T> () where T : Component => (T)GameObject.Find ("helo").GetComponent (typeof(T));

	[Fact]
	public void KeysSetTheControlsAndISwitchesTheCyclicToTheJoystick ()
	{
		var control = Helo<flightControl> ();
		Play ("w,Mouse X=2,Mouse Y=0.5");
		Assert.Equal ((1f, 1f, -0.5f), (control.controlCollective, control.controlRoll, control.controlPitch));
		Play ("s,a");
		Assert.Equal ((-1f, -1f), (control.controlCollective, control.controlYaw));
		Play ("d");
		Assert.Equal ((0f, 1f), (control.controlCollective, control.controlYaw));
		Assert.EndsWith ("input method: joystick", Play ("i"));
		Play ("Horizontal=0.25,Vertical=0.5,Mouse Y=1");
		Assert.Equal ((0.25f, 0.5f), (control.controlRoll, control.controlPitch));
	}

	[Fact]
	public void ATapCountsOnceInAFrameOfTwoOrNoPhysicsSteps ()
	{
		var control = Helo<flightControl> ();
		var model = Helo<mechanics> ();
		// This sets the taps directly so that no Program.Play step runs. Both toggles and the
		// restart flag start the frame out of their first state.
		Input.keysDown = new HashSet<String> { "i", "f", "r" };
		Program.Send ("FixedUpdate");
		Program.Send ("FixedUpdate");
		Program.Send ("Update");
		Assert.Equal ((false, false), (control.useMouse, model.flightModelSimple));
		// The first Update already requested a restart; clearing the flag shows that the second
		// Update, with no FixedUpdate before it, reads the same taps again.
		Application.isLoadingLevel = false;
		Program.Send ("Update");
		Assert.Equal ((true, true, true), (control.useMouse, model.flightModelSimple, Application.isLoadingLevel));
	}

	[Fact]
	public void CollectiveClimbsOrSinksAndFSquaresTheCyclic ()
	{
		Assert.EndsWith ("flight model: simple | input method: mouse", Play ("Mouse Y=-0.5"));
		Assert.Equal (" F: 1.5 B: 0.5 L: 1 R: 1", LastLog ());
		Program.Load ();
		Assert.Contains ("flight model: advanced", Play ("f"));
		Play ("Mouse Y=-0.5");
		Assert.Equal (" F: 1.25 B: 0.75 L: 1 R: 1", LastLog ());
		// Each line reloads first, so each run climbs, hovers or sinks from rest, and HUD altitude
		// must match the body's height above its 0.48 start.
		var altitudes = new[] { "50,w", "50", "50,s" }.Select (line => {
			Program.Load ();
			var altitude = Read (Play (line), @"ALT (\S+)");
			Assert.Equal (GameObject.Find ("helo").transform.position.y - 0.48f, altitude, 0.5f);
			return altitude;
		}).ToArray ();
		// The stub physics has no ground, so holding s can carry the altitude below zero.
		Assert.True (altitudes[0] > altitudes[1] && altitudes[2] < 0, String.Join (", ", altitudes));
	}

	[Fact]
	public void CollectiveStopsAtTwoAndWindsBackToRest ()
	{
		Play ("150,w");
		Assert.Equal (" F: 3 B: 3 L: 3 R: 3", LastLog ());
		Play ("150");
		Assert.Equal (" F: 1 B: 1 L: 1 R: 1", LastLog ());
	}

	[Fact]
	public void HudReadsTheFlightData ()
	{
		var hud = Play ("30,d");
		Assert.InRange (Read (hud, @"AZT (\S+)"), 20, 45);
		Assert.True (Read (hud, @"\bSPD (\S+)") == 0 && Read (hud, @"VSPD (\S+)") > 0, hud);
		hud = Play ("20,Mouse Y=-0.5");
		Assert.InRange (Read (hud, @"(\S+) PITCH"), 5, 45);
		Assert.True (Read (hud, @"\bSPD (\S+)") > 0, hud);
		Assert.True (Read (Play ("100,s"), @"VSPD (\S+)") < 0);
	}

	[Fact]
	public void FpvStaysWithinTheCameraView ()
	{
		Play ("100,s");
		var fpv = GameObject.Find ("hud/fpv").transform.localPosition;
		Assert.InRange (fpv.x, -viewTop * 16 / 9, viewTop * 16 / 9);
		Assert.Equal (-viewTop, fpv.y, 4);
	}

	[Fact]
	public void RRestartsTheHelicopterInANewCity ()
	{
		Play ("50,w");
		var city = GameObject.Find ("Cube");
		// Here "r" reloads inside Play's step loop, so the scene is rebuilt and a second "400
		// buildings" line is printed.
		Play ("r");
		Assert.NotSame (city, GameObject.Find ("Cube"));
		Assert.Equal (2, Regex.Matches (this.output.ToString (), "^400 buildings$", RegexOptions.Multiline).Count);
		// A lone "1" is read as a step count with no keys, so this is one idle step in the new
		// scene.
		Assert.Contains ("ALT 0000.00", Play ("1"));
	}

	[Fact]
	public void CityStandsOneBuildingInEachCellOfTheGrid ()
	{
		var cubes = GameObject.sceneObjects.Where (o => o.name == "Cube").Select (o => o.transform).ToList ();
		// For example, a cube at x = -200, z = 330 falls in cell (-10, 19); 400 distinct cells for
		// the 400 cubes means there is one cube per cell.
		var cells = cubes.Select (c => (x: MathF.Round (c.position.x / 20), z: MathF.Round ((c.position.z + 50) / 20))).Distinct ().ToList ();
		Assert.Equal (400, cells.Count);
		Assert.All (cells, cell => {
			Assert.InRange (cell.x, -10, 9);
			Assert.InRange (cell.z, 0, 19);
		});
		Assert.All (cubes, c => Assert.InRange (c.position.y, 0, c.localScale.y - 2));
	}
}
