/*
 * Fills the scene once at startup with randomly sized, placed and turned cube primitives, laid out
 * on a fixed grid.
 */
using System;
using UnityEngine;

[Serializable]
public class buildings : MonoBehaviour
{
	public virtual void Start ()
	{
		// The loops give a 20 by 20 grid (x from -200 to 180, z from -50 to 330, every 20 units),
		// so 400 cubes; integer Random.Range excludes its upper bound, so heights run 2 to 79 and
		// jitter runs -4 to 3.
		for (var x = -200; x < 200; x += 20) {
			for (var z = -50; z < 350; z += 20) {
				var height = UnityEngine.Random.Range (2, 80);
				var building = GameObject.CreatePrimitive (PrimitiveType.Cube);
				building.transform.position = new Vector3 (x + UnityEngine.Random.Range (-4, 4), UnityEngine.Random.Range (0, height), z + UnityEngine.Random.Range (-4, 4));
				// The default scale of 1 is added to, so widths end up 4 to 9, height is height+1,
				// and depth is 7 to 15.
				building.transform.localScale = building.transform.localScale + new Vector3 (UnityEngine.Random.Range (3, 9), height, UnityEngine.Random.Range (6, 15));
				// Each axis independently gets 90 or 0 degrees with about even odds, set by two
				// separate read-modify-write steps on the euler angles.
				var rot = UnityEngine.Random.value <= 0.5f ? 90 : 0;
				var rotationX = building.transform.localRotation;
				var eulerX = rotationX.eulerAngles;
				eulerX.x = rot;
				rotationX.eulerAngles = eulerX;
				building.transform.localRotation = rotationX;
				rot = UnityEngine.Random.value <= 0.5f ? 90 : 0;
				var rotationY = building.transform.localRotation;
				var eulerY = rotationY.eulerAngles;
				eulerY.y = rot;
				rotationY.eulerAngles = eulerY;
				building.transform.localRotation = rotationY;
			}
		}
	}
}
