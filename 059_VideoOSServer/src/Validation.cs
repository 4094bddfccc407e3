using System;
using System.Text.RegularExpressions;

namespace VideoOS.Server
{
    internal static class Validation
    {
        /// <summary>
        /// Check a name param
        /// </summary>
        /// <param name="name">the name</param>
        /// <param name="parameterName">the name of the parameter</param>
        public static void CheckName(string name, string parameterName)
        {
            // An empty string is rejected the same as null, and both raise ArgumentNullException
            // rather than ArgumentException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(parameterName);
            }
        }

        /// <summary>
        /// Validates that a string follows the expected version format (4 numbers separated by period, i.e 1.0.0.0)
        /// Throws <see cref="ArgumentException"/> in case validation fails
        /// </summary>
        /// <param name="value">Version string to validate</param>
        /// <param name="parameterName">Name of the paraneter</param>
        public static void CheckVersionString(string value, string parameterName)
        {
            if (string.IsNullOrEmpty(value) || !Regex.IsMatch(value, "^(\\d+\\.){3}(\\d+)$"))
            {
                throw new ArgumentException("Invalid value", parameterName);
            }
        }
    }
}
