/*
 * Returns true when the text contains any character outside 0–9, for example "12a".
 */
using System.Text.RegularExpressions;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Validators
{
    public class NumericWpfValidator
    {
        private static Regex regex = new Regex("[^0-9]+");

        public static bool Validate(string text)
        {
            return regex.IsMatch(text);
        }
    }
}
