using System;
using System.Text;

namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// string.Replace with a StringComparison, which netstandard2.0 does not have.
    /// </summary>
    internal static class StringExtensions
    {
        public static string Replace(this string value, string oldValue, string newValue, StringComparison comparisonType)
        {
            var result = new StringBuilder();
            int start = 0, found;
            while ((found = value.IndexOf(oldValue, start, comparisonType)) >= 0)
            {
                result.Append(value, start, found - start).Append(newValue);
                start = found + oldValue.Length;
            }
            return result.Append(value, start, value.Length - start).ToString();
        }
    }
}
