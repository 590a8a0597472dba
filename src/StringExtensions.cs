/*
 * Maps each UTF-16 char to its code, so "Ab" gives [65, 98].
 */
namespace DungeonDelvers.BaseNetwork
{
using System.Linq;

public static class StringExtensions
{
	// Each character's code.
	public static int[] ToIntArray(this string value)
	{
		return value.Select(character => (int)character).ToArray();
	}
}
}
