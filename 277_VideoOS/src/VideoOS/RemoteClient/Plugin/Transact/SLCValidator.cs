/*
 * Checks a license string of the form three-character product prefix, dash, four hex digits, dash,
 * four hex checksum digits against a hex product code. CheckSLC normalises both inputs, checks
 * length and prefix, parses the two hex fields, recomputes the checksum from the product code and
 * the middle field through Checksum, and compares the two. Every failure becomes a
 * LicenseCheckException carrying a LicenseCheckResult. The outer catch turns it into the return
 * value and errorText, so CheckSLC reports bad input rather than throwing.
 */
using System;
using System.Globalization;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// Used for validating SLC strings
    /// </summary>
    public class SLCValidator
    {
        /// <summary>
        /// The private constructor blocks instances, so the class is used only through its static
        /// CheckSLC.
        /// </summary>
        private SLCValidator()
        {
        }

        /// <summary>
        /// A class used for exceptions
        /// </summary>
        private class LicenseCheckException : Exception
        {
            LicenseCheckResult _result;
            /// <summary>
            /// The check result as a <see cref="LicenseCheckResult">LicenseCheckResult</see> enumeration
            /// </summary>
            public LicenseCheckResult Result
            {
                get { return _result; }
            }
            /// <summary>
            /// The Result travels with the exception so the outer catch in CheckSLC can return it
            /// unchanged.
            /// </summary>
            internal LicenseCheckException(string message, LicenseCheckResult result)
                : base(message)
            {
                _result = result;
            }
            /// <summary>
            /// Leaves the message empty, so errorText stays empty for these failures.
            /// </summary>
            internal LicenseCheckException(LicenseCheckResult result)
                : this("", result)
            {
            }
        }

        /// <summary>
        /// Check an SLC
        /// </summary>
        /// <param name="SLCtxt">The SLC to check</param>
        /// <param name="productText">The product SLC starts with</param>
        /// <param name="errorText">In case of an error this is set to a plain text error message describing the error in English</param>
        /// <returns>The result as a <see cref="LicenseCheckResult">LicenseCheckResult</see> enumeration</returns>
        public static LicenseCheckResult CheckSLC(string SLCtxt, string productText, ref string errorText)
        {
            LicenseCheckResult result = LicenseCheckResult.OK;
            errorText = "";
            try
            {
                uint pc = 0;
                if (SLCtxt == null)
                    throw new LicenseCheckException(LicenseCheckResult.InvalidLicense);

                if (productText == null)
                    throw new LicenseCheckException(LicenseCheckResult.InvalidProductCode);

                // Upper-casing makes the hex letters and the prefix comparison case-insensitive,
                // and trimming happens before the length check.
                SLCtxt = SLCtxt.ToUpper().Trim();

                productText = productText.ToUpper().Trim();
                try
                {
                    // Parses the product code as hex, so "1a2" becomes "1A2" and then 0x1A2 = 418.
                    // Empty or non-hex text throws and is reported as InvalidProductCode.
                    pc = uint.Parse(productText, System.Globalization.NumberStyles.AllowHexSpecifier);
                }
                catch (Exception)
                {
                    throw new LicenseCheckException(LicenseCheckResult.InvalidProductCode);
                }

                // Exactly 13 characters are required. The characters at positions 3 and 8 are
                // never inspected.
                if (SLCtxt.Length != "AAA-CCCC-DDDD".Length)
                    throw new LicenseCheckException(LicenseCheckResult.InvalidLicense);

                // The prefix must equal the whole product text, so a product code that is not
                // three characters long can never pass.
                if (SLCtxt.Substring(0,3) != productText)
                    throw new LicenseCheckException(LicenseCheckResult.InvalidLicense);

                try
                {
                    // Characters 4–7 and 9–12 are read as hex. A non-hex digit throws here, and
                    // the catch below reports it as Error, not InvalidLicense.
                    uint hwc = System.Convert.ToUInt32(SLCtxt.Substring(4, 4), 16);
                    uint checksum = System.Convert.ToUInt32(SLCtxt.Substring(9, 4), 16);
                    uint cks = Checksum(pc, hwc);

                    if (cks != checksum)
                        throw new LicenseCheckException(LicenseCheckResult.InvalidLicense);
                }
                catch (LicenseCheckException lx)
                {
                    // This catch stops the general catch below from turning an InvalidLicense
                    // mismatch into Error.
                    throw lx;
                }
                catch (Exception x)
                {
                    throw new LicenseCheckException(x.Message, LicenseCheckResult.Error);
                }
            }
            catch (LicenseCheckException ex)
            {
                result = ex.Result;
                errorText = ex.Message;
            }
            catch (Exception ex)
            {
                // Catches any other failure and reports it as Error with its message.
                result = LicenseCheckResult.Error;
                errorText = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Mixes the two values into a 16-bit result that fits the four hex digits of the license's
        /// checksum field.
        /// </summary>
        private static UInt32 Checksum(UInt32 dwParam1, UInt32 dwParam2)
        {
            UInt32 dwResult;

            UInt32 dwTemp1 = 0;
            UInt32 dwTemp2 = 0;

            UInt16 p = LOWORD(dwParam1);
            // Shifts and sums the nibbles of the low word, complements the sum and multiplies it
            // by a constant. The cast keeps only the low 32 bits of the product.
            dwTemp2 = (UInt32)(~(((p & 0x000F) << 4) +
                                 ((p & 0x00F0) << 8) +
                                 ((p & 0x00F0) >> 3) +
                                 ((p & 0x0F00) >> 7) +
                                 ((p & 0xF000) >> 1)) * 41895L);

            p = LOWORD(dwParam2);
            dwTemp1 = (UInt32)(~(((p & 0x000F) << 4) +
                                 ((p & 0x00F0) << 8) +
                                 ((p & 0x00F0) >> 3) +
                                 ((p & 0x0F00) >> 7) +
                                 ((p & 0xF000) >> 1)) * 14938L);

            // When called from CheckSLC, both values come from at most four hex digits, so their
            // HIWORD terms are zero there.
            dwResult = (UInt32)(dwParam1 ^ dwParam2 ^
                                (HIWORD(dwParam1) >> 1) ^ dwTemp1 ^
                                (HIWORD(dwParam2) << 1) ^ dwTemp2);
            // Masks to 0–65535, the range of the parsed checksum field.
            return dwResult & 65535;
        }
        private static UInt16 LOWORD(UInt32 param)
        {
            return (UInt16)(param & 0xffff);
        }
        private static UInt16 HIWORD(UInt32 param)
        {
            return (UInt16)((param & 0xffff0000) >> 16);
        }
    }
}
