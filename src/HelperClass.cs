/*
 * Small shared helpers: a substring test, switching the Collider2D of each given hidden object on
 * or off so it can or cannot be tapped, and a zero vector.
 */
using UnityEngine;

public static class HelperClass
{
	public static readonly Vector3 vec3_zero = Vector3.zero;

	// True when text holds part anywhere, e.g. "Level 3" holds "Level".
	public static bool ContainsExtension(string text, string part)
	{
		return text.Contains(part);
	}

	public static void EnableCollidersOnScene(GameObject[] objects)
	{
		SetColliders(objects, true);
	}

	public static void DisableCollidersOnScene(GameObject[] objects)
	{
		SetColliders(objects, false);
	}

	private static void SetColliders(GameObject[] objects, bool enabled)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			objects[i].GetComponent<Collider2D>().enabled = enabled;
		}
	}
}
