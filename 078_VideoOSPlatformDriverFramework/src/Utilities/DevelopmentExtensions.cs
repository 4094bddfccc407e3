/*
 * Argument guards for the framework's constructors. Each one throws ArgumentException with a
 * message that starts with the given argument name, or with "Argument" when the name is null or
 * empty.
 */
using System;
using System.Globalization;

namespace VideoOS.Platform.DriverFramework.Utilities
{
    internal static class DevelopmentExtensions
    {
        public static void NullCheck(this object objectToCheck)
        {
            // With a null name the message reads "Argument cannot be null!".
            NullCheck(objectToCheck, null);
        }

        public static void NullCheck(this object objectToCheck, string argumentName)
        {
            if (objectToCheck == null)
            {
                // The name goes only into the message; ParamName stays unset.
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} {1}",
                    string.IsNullOrEmpty(argumentName) ? "Argument" : argumentName,
                    "cannot be null!"));
            }
        }

        public static void NullOrEmptyCheck(this string objectToCheck)
        {
            NullOrEmptyCheck(objectToCheck, null);
        }

        public static void NullOrEmptyCheck(this string objectToCheck, string argumentName)
        {
            // An empty string fails the same way as null, but a string of only whitespace passes.
            if (string.IsNullOrEmpty(objectToCheck))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} {1}",
                    string.IsNullOrEmpty(argumentName) ? "Argument" : argumentName,
                    "cannot be null or empty!"));
            }
        }
    }
}
