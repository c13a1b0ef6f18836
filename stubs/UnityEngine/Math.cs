// Stands in for the Unity engine's vector, rotation and math types; the arithmetic is System.Numerics'.
using System;
using Numeric = System.Numerics.Vector3;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => ((Numeric)this).Length ();

		public static Vector3 operator + (Vector3 a, Vector3 b) => (Numeric)a + (Numeric)b;

		public static Vector3 operator - (Vector3 a, Vector3 b) => (Numeric)a - (Numeric)b;

		public static Vector3 operator * (Vector3 a, float d) => (Numeric)a * d;

		public static explicit operator Numeric (Vector3 v) => new Numeric (v.x, v.y, v.z);

		public static implicit operator Vector3 (Numeric v) => new Vector3 (v.X, v.Y, v.Z);
	}

	public struct Quaternion
	{
		internal System.Numerics.Quaternion value;

		public static Quaternion identity => new Quaternion { value = System.Numerics.Quaternion.Identity };

		// Degrees in 0..360, turned in Unity's order: z, then x, then y.
		public Vector3 eulerAngles {
			get {
				var right = Numeric.Transform (Numeric.UnitX, this.value);
				var up = Numeric.Transform (Numeric.UnitY, this.value);
				var forward = Numeric.Transform (Numeric.UnitZ, this.value);
				var x = MathF.Asin (Math.Clamp (-forward.Y, -1, 1));
				if (MathF.Abs (forward.Y) > 0.99999f) {
					return Degrees (x, MathF.Atan2 (-right.Z, right.X), 0);
				}
				return Degrees (x, MathF.Atan2 (forward.X, forward.Z), MathF.Atan2 (right.Y, up.Y));
			}
			set {
				this.value = System.Numerics.Quaternion.CreateFromYawPitchRoll (value.y * Mathf.Deg2Rad, value.x * Mathf.Deg2Rad, value.z * Mathf.Deg2Rad);
			}
		}

		static Vector3 Degrees (float x, float y, float z) => new Vector3 (Wrap (x), Wrap (y), Wrap (z));

		static float Wrap (float radians)
		{
			var degrees = radians * Mathf.Rad2Deg % 360;
			return (degrees < 0) ? (degrees + 360) % 360 : degrees;
		}
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Rad2Deg = 180 / PI;
		public const float Deg2Rad = PI / 180;

		/// <summary>
		/// Math.Clamp throws an ArgumentException when min is greater than max, while Unity's
		/// Mathf.Clamp never throws and just returns one of the bounds.
		/// </summary>
		public static float Clamp (float value, float min, float max) => Math.Clamp (value, min, max);

		public static float Abs (float f) => MathF.Abs (f);

		public static float Tan (float f) => MathF.Tan (f);

		public static float Atan2 (float y, float x) => MathF.Atan2 (y, x);

		public static float Round (float f) => MathF.Round (f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		/// <summary>
		/// NextSingle returns values from 0 up to but never including 1, while Unity's Random.value
		/// can also return 1.
		/// </summary>
		public static float value => random.NextSingle ();

		public static int Range (int min, int max) => random.Next (min, max);
	}
}
