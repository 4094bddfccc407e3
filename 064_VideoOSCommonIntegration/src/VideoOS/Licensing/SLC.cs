/*
 * Checks license code strings against a fixed dash-separated layout and reads parts out of them. A
 * regular expression splits the code into capture groups: a vendor part, a product letter and two
 * version parts. Validation compares those groups to expected values and reports each kind of
 * mismatch with its own exception type. The trial check and the vendor lookup read fixed character
 * positions, and only the vendor lookup first runs the pattern match. All members are static and
 * keep no state.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VideoOS.Licensing
{
    /// <summary>
    /// Thrown when the code does not match the pattern, or when its leading letter-and-two-digit
    /// group differs from the expected vendor code.
    /// </summary>
    [Serializable]
    public class FormatInvalidException : Exception
    {
        /// <inheritdoc />
        public FormatInvalidException() { }

        /// <inheritdoc />
        public FormatInvalidException(string message) : base(message) { }

        /// <inheritdoc />
        public FormatInvalidException(string message, Exception inner) : base(message, inner) { }

        /// <inheritdoc />
        protected FormatInvalidException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Thrown by Validate when the product letter or either version group differs from the expected
    /// value.
    /// </summary>
    [Serializable]
    public class ProductCodeInvalidException : Exception
    {
        /// <inheritdoc />
        public ProductCodeInvalidException() { }

        /// <inheritdoc />
        public ProductCodeInvalidException(string message) : base(message) { }

        /// <inheritdoc />
        public ProductCodeInvalidException(string message, Exception inner) : base(message, inner) { }

        /// <inheritdoc />
        protected ProductCodeInvalidException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class SLCInvalidException : Exception
    {
        /// <inheritdoc />
        public SLCInvalidException() { }

        /// <inheritdoc />
        public SLCInvalidException(string message) : base(message) { }

        /// <inheritdoc />
        public SLCInvalidException(string message, Exception inner) : base(message, inner) { }

        /// <inheritdoc />
        protected SLCInvalidException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    public static class SLC
    {
        public enum Vendor
        {
            Calbevia = 0,
            Oem = 1
        }

        private static Match MatchSlcToPattern(string slc)
        {
            if (slc == null) throw new ArgumentNullException(nameof(slc));
            // Group 1 is a letter and two digits, group 2 the letter after the first dash, group 3
            // the two digits after the second dash, and group 4 the digit after them. The pattern
            // is anchored only at the end, so a match may start after leading text.
            string regexSlcPattern = "([A-Z][0-9]{2})-([A-Z])[0-9]{2}-([0-9]{2})([0-9])-[0-9]{2}-[A-F0-9]{6}$";
            var matchSlcPattern = Regex.Match(slc, regexSlcPattern);

            if (!matchSlcPattern.Success) throw new FormatInvalidException();

            return matchSlcPattern;
        }

        public static void Validate(string slc, string vendorCode, int versionMajor, int versionMinor)
        {
            var matchSlcPattern = MatchSlcToPattern(slc);

            if (!matchSlcPattern.Groups[1].Value.Equals(vendorCode)) throw new FormatInvalidException();
            if (!matchSlcPattern.Groups[2].Value.Equals("C")) throw new ProductCodeInvalidException();
            // The comparison is on strings: versionMajor 12 gives "12", which must equal group 3
            // exactly, and versionMinor 3 gives "3", which is compared with the single digit of
            // group 4.
            if (!matchSlcPattern.Groups[3].Value.Equals(versionMajor.ToString(CultureInfo.InvariantCulture)))
                throw new ProductCodeInvalidException();
            if (!matchSlcPattern.Groups[4].Value.Equals(versionMinor.ToString(CultureInfo.InvariantCulture)))
                throw new ProductCodeInvalidException();
        }

        public static bool IsTrialLicense(string slc)
        {
            if (slc == null) throw new ArgumentNullException(nameof(slc));
            // The template is 14 characters long, so any shorter string returns false before
            // Substring could read past the end.
            if (slc.Length < "X##–X##–###–##".Length)
                return false;
            
            var trialDigits = new[] { "02", "03", "04", "05", "09" };
            // This reads indices 12 and 13: in "A12-C34-567-89-ABCDEF" these are "89", the two
            // digits after the third dash. No pattern check is done here.
            string secondToLastDigits = slc.Substring(12, 2);
            return trialDigits.Contains(secondToLastDigits);
        }

        public static Vendor GetVendor(string slc)
        {
            // Called only so that a non-matching code throws; the match result is discarded.
            MatchSlcToPattern(slc);
            string vendorIndicator = slc.Substring(0, 1);
            // Any first character other than "M" maps to Oem.
            return vendorIndicator == "M" ? Vendor.Calbevia : Vendor.Oem;
        }
    }
}
