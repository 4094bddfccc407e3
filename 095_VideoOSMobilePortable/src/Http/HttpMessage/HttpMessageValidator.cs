/*
 * Checks each header name and value with CharactersSanitizer.ValidateString. Names are checked
 * against a forbidden-character set and values against an empty one, both with a limit of 256
 * passed in. The first failing pair stops the loop and returns false, and a null or empty
 * dictionary counts as valid.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.Http.HttpMessage
{
    public class HttpMessageValidator
    {
        private const string InvalidHeaderNameChars = "()<>@,;:\\|<>/[]?={}";
        private const int HeaderNameLength = 256;

        private const string InvalidHeaderValueChars = "";
        private const int HeaderValueLength = 256;


        public static bool ValidateHeaders(Dictionary<string, string> headers)
        {
            bool retVal = true;
            if (headers != null)
            {
                foreach (var keyPair in headers)
                {
                    if (CharactersSanitizer.ValidateString(keyPair.Key, InvalidHeaderNameChars, HeaderNameLength) != SanitizerError.NoError ||
                        CharactersSanitizer.ValidateString(keyPair.Value, InvalidHeaderValueChars, HeaderValueLength) != SanitizerError.NoError
                        )
                    {
                        retVal = false;
                        break;
                    }
                }
            }
            return retVal;
        }
    }
}
