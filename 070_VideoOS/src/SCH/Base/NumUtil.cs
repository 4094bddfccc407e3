/*
 * Tests whether an object's text, parsed with invariant culture and any number style, is a number,
 * and whether it is a whole number within the Int32 range.
 */
using System;
using System.Globalization;

namespace VideoOS.SCH.Base
{
    /// <summary>
    /// Public helpers.
    /// </summary>
    public class NumUtil
    {
        public static bool IsDouble(Object expression)
        {
            double number;
            // Convert.ToString turns null into an empty string, which fails to parse;
            // NumberStyles.Any also accepts thousands separators, currency symbols and exponents.
            return Double.TryParse(Convert.ToString(expression), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out number);
        }
        
        public static bool IsInt(Object expression)
        {
            if (IsDouble(expression))
            {
                // Only the value after a second parse is inspected, so inputs such as "12.0" or
                // "1,000" count as whole numbers.
                var doubleNumber = Double.Parse(Convert.ToString(expression), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                string text = doubleNumber.ToString(NumberFormatInfo.InvariantInfo);
                // A decimal point in the invariant text means a fraction. Very large values and
                // tiny fractions are written in exponent form and fall through to false.
                if (text.IndexOf(".",StringComparison.InvariantCulture) < 0 && text.IndexOf("E",StringComparison.InvariantCulture) < 0)
                {  // It is round number
                    var separator = Char.Parse("-");
                    bool negative = false;
                    if (text.ToCharArray()[0] == separator)
                    {
                        negative = true;
                        text = text.TrimStart(separator);
                    }
                    // With the sign removed, fewer than ten digits always fits an int. Exactly ten
                    // digits starting with 1 or 2 is compared against the limits: "2147483648" is
                    // rejected and "-2147483648" accepted.
                    if (text.Length == 10)  // = 2147483648  
                    {
                        if (text.StartsWith("1", true, System.Globalization.CultureInfo.InvariantCulture) || text.StartsWith("2", true, System.Globalization.CultureInfo.InvariantCulture))
                        {
                            if (negative)
                            {
                                if (doubleNumber >= -2147483648) 
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                if (doubleNumber <= 2147483647)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else if(text.Length < 10)
                    {
                        return true;//OK
                    }

                }
            }
            // Ten-digit values starting with 3 or more, and anything longer, also end here.
            return false;
        }       
    }
}
