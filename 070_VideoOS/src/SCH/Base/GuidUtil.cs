using System;
using System.Text.RegularExpressions;

namespace VideoOS.SCH.Base
{
    /// <summary>
    /// Guid -> String convert utility
    /// </summary>
    public class GuidUtil
    {
        #region constants

        /// <summary>
        /// Match GUIDs in strings, Guids are on the format AABBCCDD-EEFF-0011-2233-445566778899 or within {}, () or having 0xAA, 0xBB, .... , 0xCC pattern.
        /// </summary>
        public const string GuidMatchPattern = @"^[A-Fa-f0-9]{32}$|" +
                                         @"^({|\()?[A-Fa-f0-9]{8}-([A-Fa-f0-9]{4}-){3}[A-Fa-f0-9]{12}(}|\))?$|" +
                                         @"^({)?[0xA-Fa-f0-9]{3,10}(, {0,1}[0xA-Fa-f0-9]{3,6}){2}, {0,1}({)([0xA-Fa-f0-9]{3,4}, {0,1}){7}[0xA-Fa-f0-9]{3,4}(}})$";

        #endregion

        /// <summary>
        /// Try to parse a Guid from a string.  Note that this method does not produce
        /// exceptions when it fails to parse, unlike Guid.Parse().
        /// </summary>
        /// <param name="s">String to be parsed.</param>
        /// <param name="result">
        /// Output parameter.  The new Guid will be put here, if parsing is successful.
        /// On failure, Guid.Empty will be assigned here.
        /// </param>
        /// <returns>True if parsing was successful; false otherwise.</returns>
        public static bool GuidTryParse(string s, out Guid result)
        {
            // Guid.Empty is the result on every failure path.
            result = Guid.Empty;

            if (string.IsNullOrEmpty(s))
                return false;

            // The regex screens the formats first, so the Guid constructor is reached only for
            // text that matched the pattern.
            var regex = new Regex(GuidMatchPattern);

            if (!regex.IsMatch(s))
                return false;

            // The constructor can still throw on input the pattern lets through.
            try
            {
                result = new Guid(s);
            }
            catch (FormatException)
            {
                result = Guid.Empty;
                return false;
            }
            catch (OverflowException)
            {
                result = Guid.Empty;
                return false;
            }

            return true;
        }
    }
}
