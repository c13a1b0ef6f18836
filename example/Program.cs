// The engine's part for the scripts in src/Assets/scripts: builds the scene they look up, calls their Start,
// then each fixed step FixedUpdate, the physics and Update, with the input read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	static readonly String[] readers = { "pitch-reader", "azimuth", "roll-reader", "alt-reader", "speed-reader", "vspeed-reader" };

	public static void Main ()
	{
		Load ();
		String line;
		while ((line = Console.ReadLine ()) != null) {
			Play (line);
		}
	}

	// Builds the scene anew, starts it and prints how many buildings stand.
	public static void Load ()
	{
		// Old objects must go first: Find takes the first match in sceneObjects, so a reload would
		// otherwise still find the old helicopter and city.
		GameObject.sceneObjects.Clear ();
		// Cleared here so that a reload asked for by LoadLevel runs only once, and not again after
		// every later step.
		Application.isLoadingLevel = false;
		var helo = Make ("helo", null, 0, 0.48f, 0);
		helo.AddComponent<Rigidbody> ().mass = 1000;
		helo.AddComponent<flightControl> ();
		helo.AddComponent<flightData> ();
		helo.AddComponent<mechanics> ();
		Make ("cam", helo).AddComponent<Camera> ();
		var rotor = Make ("rotor", helo, 0, 1, 0);
		Make ("swashplateFront", rotor, 0, 0, 1);
		Make ("swashplateBack", rotor, 0, 0, -1);
		Make ("swashplateLeft", rotor, -1, 0, 0);
		Make ("swashplateRight", rotor, 1, 0, 0);
		var heads = Make ("hud", null);
		heads.AddComponent<hud> ();
		Make ("cam", heads).AddComponent<Camera> ();
		Make ("light", heads);
		Make ("level", Make ("aoa", heads));
		Make ("fpv", heads);
		Make ("boresight", heads);
		Make ("level", Make ("roll", heads));
		foreach (var reader in readers) {
			Make (reader, heads).AddComponent<TextMesh> ();
		}
		Make ("flightModel", null).AddComponent<Text> ();
		Make ("inputMethod", null).AddComponent<Text> ();
		Make ("buildings", null).AddComponent<buildings> ();
		// Start goes out only after every object exists, so the scripts' lookups by name or path
		// all succeed.
		Send ("Start");
		Console.WriteLine (GameObject.sceneObjects.Count (o => o.name == "Cube") + " buildings");
	}

	// One line of input: [N,]{AXIS=VALUE|key}, held for N fixed steps; then the HUD on one line.
	public static void Play (String line)
	{
		var items = new List<String> (line.Split (',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries));
		var steps = 1;
		// A leading integer is the step count, and the rest of the line is input. Zero or a
		// negative count runs no step but still prints the HUD.
		if (items.Count > 0 && int.TryParse (items[0], out var count)) {
			steps = count;
			items.RemoveAt (0);
		}
		// Nothing carries over from the line before: a key is held, or an axis is nonzero, only
		// while its line names it.
		Input.keys.Clear ();
		Input.axes.Clear ();
		foreach (var item in items) {
			var pair = item.Split ('=', StringSplitOptions.TrimEntries);
			// "a=b=c" splits into three parts and so counts as a key. "a=" or a value that is not
			// a number makes float.Parse throw.
			if (pair.Length == 2) {
				Input.axes[pair[0]] = float.Parse (pair[1], CultureInfo.InvariantCulture);
			} else {
				Input.keys.Add (item);
			}
		}
		for (var step = 0; step < steps; step++) {
			// Pressed keys show only in the first step, so a tap counts once for the whole line.
			Input.keysDown = (step == 0) ? new HashSet<String> (Input.keys) : new HashSet<String> ();
			Send ("FixedUpdate");
			Physics.Simulate (Time.deltaTime);
			Send ("Update");
			// A reload happens only after the step that asked for it has finished. Any steps left
			// in the line then play on the new scene.
			if (Application.isLoadingLevel) {
				Load ();
			}
		}
		var heads = GameObject.Find ("hud").transform;
		var texts = readers.Select (reader => ((TextMesh)heads.Find (reader).GetComponent (typeof(TextMesh))).text)
			.Concat (new[] { "flightModel", "inputMethod" }.Select (name => ((Text)GameObject.Find (name).GetComponent (typeof(Text))).text));
		// The newlines in the readers are flattened so that each input line gives exactly one
		// output line.
		Console.WriteLine (String.Join (" | ", texts).Replace ('\n', ' '));
	}

	static GameObject Make (String name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		var made = new GameObject (name);
		made.transform.parent = parent?.transform;
		made.transform.localPosition = new Vector3 (x, y, z);
		return made;
	}

	// Calls the message's method on every script in the scene, as Unity does.
	public static void Send (String message)
	{
		// This is a snapshot, because scripts add objects during Start and changing the list would
		// break a live enumeration. Only public methods are found.
		foreach (var script in GameObject.sceneObjects.SelectMany (o => o.GetComponents (typeof(MonoBehaviour))).ToList ()) {
			script.GetType ().GetMethod (message)?.Invoke (script, null);
		}
	}
}
