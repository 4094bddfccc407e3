/*
 * Value token carrying an int. The parameterless constructor gives zero, and the other constructor
 * takes the value directly.
 */
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("IntegerValueToken: {Value}")]
    class IntegerValueToken : ValueToken
    {
        public int Value { get; set; }

        internal IntegerValueToken()
        {
            Value = 0;
        }

       internal IntegerValueToken(int value)
        {
            Value = value;
        }
    }
}
