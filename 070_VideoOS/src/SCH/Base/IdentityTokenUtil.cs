/*
 * Shortens a token for log output: null or empty gives a marker, ten or more characters keep the
 * first ten plus asterisks, and shorter ones stay whole.
 */
using System;
using System.Security.Cryptography;

namespace VideoOS.SCH.Base
{
    public class IdentityTokenUtil
    {
        public static String MaskToken(String token)
        {
            if (string.IsNullOrEmpty(token))
                return "{NullOrEmpty}";
            else if (token.Length >= 10)
                return token.Substring(0, 10) + "******";
            else
                return token;
        }
    }
}
