using System;
using System.Text.RegularExpressions;

namespace VideoOS.Platform.Util
{
    public static class Sort
    {
        public static int NumericStringCompare(string str1, string str2)
        {
            var xParts = Regex.Split(str1, "([0-9]+)");
            var yParts = Regex.Split(str2, "([0-9]+)");

            var maxLength = Math.Min(xParts.Length, yParts.Length);

            for (var i = 0; i < maxLength; i++)
            {
                int result;
                //even items are strings (residue), odd items are numbers
                if (i % 2 != 0 &&
                    int.TryParse(xParts[i], out var xi) &&
                    int.TryParse(yParts[i], out var yi))
                {
                    result = xi.CompareTo(yi);
                }
                else
                {
                    result = string.Compare(xParts[i], yParts[i], StringComparison.OrdinalIgnoreCase);
                }

                if (result != 0)
                    return result;
            }
            return xParts.Length.CompareTo(yParts.Length);
        }

#if CODE_ANALYSIS
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "l")]
#endif
        public static int LongValueCompare(long l1, long l2)
        {
            if (l1 < l2)
                return -1;
            if (l1 > l2)
                return 1;
            return 0;
        }
    }
}
