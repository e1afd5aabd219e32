/*
 * Each & not directly followed by another & is removed, so "&Save" becomes "Save" and "A&&B"
 * becomes "A&B".
 */
using System.Text.RegularExpressions;

namespace INextimage.Pipes.Helpers
{
    public static class StringExtensions
    {
        public static string RemoveMnemonic(this string input)
        {
            if (input == null)
            {
                return null;
            }

            return Regex.Replace(input, @"&(?!&)", "");
        }
    }
}
