/*
 * Bit flags naming the character classes a token may use; combine them with bitwise OR.
 */
using System;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
    [Flags]
    public enum TokenSymbolsFlags
    {
        None = 0,
        CapitalLetters = 1,
        SmallLetters = 2,
        Digits = 4,
        Symbols = 8
    }
}
