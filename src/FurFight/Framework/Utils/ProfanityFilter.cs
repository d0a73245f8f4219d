/*
 * Checks or censors text against a list of blacklist entries that may contain * and ? wildcards.
 * Each entry is turned into a whole-word, case-insensitive regex on every call;
 * ValidateTextContainsProfanity stops at the first hit, and CleanTextProfanity replaces each match
 * with as many asterisks as it has characters.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace FurFight.Framework.Utils {
    public sealed class ProfanityFilter 
    {
        private readonly IEnumerable<string> blackListWords;

        public ProfanityFilter(IEnumerable<string> blackListWords) {
            this.blackListWords = blackListWords;
        }

        public bool ValidateTextContainsProfanity(string text) {
            // Empty text also throws, with the message passed as the parameter name.
            if (string.IsNullOrEmpty(text)) { throw new ArgumentNullException("Text is required"); }

            bool hasProfanity = false;

            foreach (string item in blackListWords) 
            {
                var pattern = ToRegexPattern(item);

                hasProfanity = Regex.IsMatch(text, pattern,
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

                // Stops at the first matching entry. An empty list returns false.
                if (hasProfanity) 
                    break;
            }

            return hasProfanity;
        }

        public string CleanTextProfanity(string text) {
            if (string.IsNullOrEmpty(text)) { throw new ArgumentNullException("Text is required"); }

            var cleanedText = text;

            foreach (string item in blackListWords) 
            {
                var pattern = ToRegexPattern(item);

                // Each entry runs on the text left by the previous ones. The asterisks are not
                // word characters, so later entries don't match inside them.
                cleanedText = Regex.Replace(cleanedText, pattern, StarCensoredMatch,
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            }

            return cleanedText;
        }

        private string ToRegexPattern(string wildcardSearch) {
            var regexPattern = Regex.Escape(wildcardSearch);
           
            // Escaping first means * and ? arrive as \* and \?, and all other regex characters in
            // an entry stay literal. * becomes a lazy run of any characters and ? exactly one
            // character.
            regexPattern = regexPattern.Replace(@"\*", ".*?");
            regexPattern = regexPattern.Replace(@"\?", ".");

            // A leading wildcard is swapped for any run of word characters, so the entry also
            // matches the end of a longer word while the match stays inside that word.
            if (regexPattern.StartsWith(".*?")) {
                regexPattern = regexPattern.Substring(3);
                regexPattern = @"\w*?" + regexPattern;
            }

            // Word boundaries keep a match to whole words. "bad*" becomes \bbad.*?\b, which
            // matches "bad" and all of "badly", but not "abad".
            regexPattern = @"\b" + regexPattern + @"\b";

            return regexPattern;
        }

        private  string StarCensoredMatch(Match m) {
            string word = m.Captures[0].Value;
            // The replacement has the same length as the match, so the cleaned text is as long as
            // the input.
            return new string('*', word.Length);
        }
    }
}
