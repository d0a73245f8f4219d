using System.Linq;
using System.Text.RegularExpressions;

namespace FurFight.Framework.Helpers
{
    public static class StringNumberExtensions
    {
        /// <summary>
        /// Returns the runs of digits in the text, in order.
        /// </summary>
        public static string[] ExtractNumberStrings(this string text)
        {
            return Regex.Matches(text, @"\d+").Cast<Match>().Select(m => m.Value).ToArray();
        }
    }
}
