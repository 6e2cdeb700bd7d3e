/*
 * Adds a linear search to Transform arrays that returns true on the first equal element.
 */
using UnityEngine;

public static class PGExtensions
{
	/**
	 *	Array contains.
	 */
	public static bool Contains(this Transform[] t_arr, Transform t)
	{
		for(int i = 0; i < t_arr.Length; i++)
			if(t_arr[i] == t) return true;
		return false;
	}

}
