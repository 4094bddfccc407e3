/*
 * Adds a Contains overload that takes a StringComparison; a null source gives false, because null
 * >= 0 is false.
 */
using System;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles
{
    public static class StringExtensions
    {
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            return source?.IndexOf(toCheck, comp) >= 0;
        }
    }
}
