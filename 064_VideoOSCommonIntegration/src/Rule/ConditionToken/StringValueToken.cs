/*
 * Value token carrying a string. The parameterless constructor gives an empty string, not null.
 */
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("StringValueToken: {Value}")]
    class StringValueToken : ValueToken
    {
        public string Value { get; set; }

        internal StringValueToken()
        {
            Value = string.Empty;
        }

        internal StringValueToken(string value)
        {
            Value = value;
        }
    }
}
