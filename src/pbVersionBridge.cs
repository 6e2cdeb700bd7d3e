/*
 * Gives fixed answers to version, licence and batching queries and forwards SetActive to the
 * GameObject.
 */
using UnityEngine;

public class pbVersionBridge
{
    public static int GetMajorVersion()
    {
        return 4;
    }

	public static bool IsPro()
	{
		return false;
	}

	public static bool StaticBatchingEnabled(GameObject go)
	{
		return true;
	}

	public static void SetActive(GameObject go, bool isActive)
	{
		go.SetActive(isActive);
	}
}

public static class GameObjectExtensions
{
	// Extension method for GameObject
	public static void SetActive(this GameObject go, bool isActive)
	{
		// Instance methods take precedence over extension methods, so this calls GameObject's own
		// SetActive.
		go.SetActive(isActive);
	}
}
