/*
 * Value token holding a string array. It starts empty, not null, so Length is zero.
 */
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("StringArrayToken: Count: {Value.Length}")]
    class StringArrayToken : ValueToken
    {
        public string[] Value { get; set; }

        internal StringArrayToken()
        {
            Value = new string[0];
        }
    }
}
