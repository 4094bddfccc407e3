/*
 * Holds the maximum registration number length, 20, as a shared constant.
 */
using System;

namespace VideoOS.LPR.Common.MatchLists
{
    public static class MatchListConstants
    {
        public const Int32 RegistrationNumberMaxLength = 20;
    }
}
