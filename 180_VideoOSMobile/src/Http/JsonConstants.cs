/*
 * Holds the string pieces used to build JavaScript callback output: parentheses around the
 * payload, braces around the object, and single quotes around keys and values.
 */
namespace VideoOS.Mobile.Http
{
    public class JsonConstants
    {
        public const string FunctionStart = "(";
        public const string FunctionEnd = ")";
        public const string JsonStart = "{";
        public const string JsonEnd = "}";
        public const string JsonValueSeparator = ":";
        public const string JsonParamSeparator = ",";
        public const string JsonParamBegin = @"'";
        public const string JsonParamEnd = @"'";
        public const string JsonValueBegin = @"'";
        public const string JsonValueEnd = @"'";
    }
}
