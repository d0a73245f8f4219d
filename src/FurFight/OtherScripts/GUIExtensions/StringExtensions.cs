/*
 * Adds string helpers that space out capitalized words, delete given substrings in turn, and strip
 * space characters.
 */
namespace FurFight.OtherScripts.GUIExtensions
{
	using System;
	using System.Linq;
	using System.Text.RegularExpressions;
	public static class StringExtensions
	{
		/// <summary>
		/// Spaces the string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="input">Input.</param>
		public static string SplitCamelCase(this string input)
		{
			// A space goes before every capital, then Trim drops the leading one: "SlowLoris"
			// becomes "Slow Loris".
			return Regex.Replace(input, @"([A-Z])", " $1", RegexOptions.Compiled).Trim();
		}

		public static string RemoveAll(this string input, params string[] parameters)
		{
			// Removals run in argument order, each on the previous result.
			parameters.ToList().ForEach((String paramater) =>
			{
				input = input.Replace(paramater, string.Empty);
			});
			return input;
		}

		public static string ReplaceWhiteSpace(this string input)
		{
			// Only the space character goes; tabs and newlines stay.
			return input.Replace(" ", string.Empty);
		}
	}
}
