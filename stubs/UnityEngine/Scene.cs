// Stands in for the Unity engine's scene: game objects, their components, input and the application.
// Objects are found by name and path among those the program that drives the scene has made.
using System;
using System.Collections.Generic;
using System.Linq;
using Numeric = System.Numerics.Vector3;

namespace UnityEngine
{
	public class GameObject
	{
		public static readonly List<GameObject> sceneObjects = new List<GameObject> ();
		public String name;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component> ();

		public GameObject (String name)
		{
			this.name = name;
			this.transform = this.AddComponent<Transform> ();
			sceneObjects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var component = new T { gameObject = this };
			this.components.Add (component);
			return component;
		}

		public Component[] GetComponents (Type type) => this.components.Where (type.IsInstanceOfType).ToArray ();

		public Component GetComponent (Type type) => this.components.Find (type.IsInstanceOfType);

		/// <summary>
		/// Only a root object, or a path that starts at one, is found here. Unity's Find also finds
		/// a child by its bare name.
		/// </summary>
		public static GameObject Find (String name) => Transform.Find (null, name)?.gameObject;

		// A primitive is a bare object named after its type, of scale (1, 1, 1).
		public static GameObject CreatePrimitive (PrimitiveType type) => new GameObject (type.ToString ());
	}

	public enum PrimitiveType
	{
		Cube
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform => this.gameObject.transform;

		public Rigidbody rigidbody => (Rigidbody)this.GetComponent (typeof(Rigidbody));

		public Component GetComponent (Type type) => this.gameObject.GetComponent (type);
	}

	public class MonoBehaviour : Component
	{
		// Unity's log: one line to standard error.
		public static void print (object message) => Console.Error.WriteLine (message);
	}

	// A parent's scale is not handed on to its children.
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		internal System.Numerics.Quaternion rotation => (this.parent == null) ? this.localRotation.value : this.parent.rotation * this.localRotation.value;

		public Vector3 position {
			get => (this.parent == null) ? this.localPosition : this.parent.position + Numeric.Transform ((Numeric)this.localPosition, this.parent.rotation);
			set => this.localPosition = (this.parent == null) ? value : Numeric.Transform ((Numeric)(value - this.parent.position), System.Numerics.Quaternion.Inverse (this.parent.rotation));
		}

		public Vector3 localEulerAngles => this.localRotation.eulerAngles;

		public Vector3 up => Numeric.Transform (Numeric.UnitY, this.rotation);

		public Vector3 InverseTransformDirection (Vector3 direction) => Numeric.Transform ((Numeric)direction, System.Numerics.Quaternion.Inverse (this.rotation));

		// A child by its path of names, such as "aoa/level".
		public Transform Find (String path) => Find (this, path);

		internal static Transform Find (Transform parent, String path)
		{
			foreach (var name in path.Split ('/')) {
				parent = GameObject.sceneObjects.Find (o => o.transform.parent == parent && o.name == name)?.transform;
				if (parent == null) {
					return null;
				}
			}
			return parent;
		}
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;
		public float aspect = 16f / 9;
		public float orthographicSize;
	}

	public class TextMesh : Component
	{
		public String text = String.Empty;
	}

	// Set by the program that drives the scene: the keys held, those pressed this step, and the axes.
	public static class Input
	{
		public static readonly HashSet<String> keys = new HashSet<String> ();
		public static HashSet<String> keysDown = new HashSet<String> ();
		public static readonly Dictionary<String, float> axes = new Dictionary<String, float> ();

		public static bool GetKey (String name) => keys.Contains (name);

		public static bool GetKeyDown (String name) => keysDown.Contains (name);

		/// <summary>
		/// An axis that has not been set gives 0 here, where Unity throws for an axis its input
		/// settings don't define.
		/// </summary>
		public static float GetAxis (String axisName) => axes.GetValueOrDefault (axisName);
	}

	public static class Time
	{
		// Unity's fixed step, in seconds.
		public static float deltaTime = 0.02f;
	}

	public static class Screen
	{
		public static bool lockCursor;
	}

	// LoadLevel asks for the scene to be loaded anew once the step ends; the program that drives the scene does it.
	public static class Application
	{
		public static int loadedLevel;
		public static bool isLoadingLevel;

		public static void LoadLevel (int index)
		{
			loadedLevel = index;
			isLoadingLevel = true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public String text = String.Empty;
	}
}
