using UnityEngine;
using System.Linq;
using System.Globalization;

/**
 *	\brief Contains various utility methods.
 */
public class pg_Util
{

	/**
	 * \brief Given a string, create a Color.
	 * @param value A comma delimited string corresponding to r,g,b,a of the color.
	 */
	public static Color ColorWithString(string value)
	{
		// Only digits, '.' and ',' survive, so spaces, letters and minus signs are dropped: "1,
		// 0.5, 0, 1" gives (1, 0.5, 0, 1).
		string valid = "01234567890.,";
		value = new string(value.Where(c => valid.Contains(c)).ToArray());

		string[] values = value.Split(new char[] {','});
		// Fewer than four parts gives magenta; parts after the fourth are ignored.
		if(values.Length < 4)
		return new Color(1f, 0f, 1f, 1f);

		return new Color(
			float.Parse(values[0], CultureInfo.InvariantCulture),
			float.Parse(values[1], CultureInfo.InvariantCulture),
			float.Parse(values[2], CultureInfo.InvariantCulture),
			float.Parse(values[3], CultureInfo.InvariantCulture)
		);
	}
}
