/*
 * Carries a double-precision number on the rule evaluation stack, such as a Double metadata value
 * pushed by GetMetaDataFunctionToken.
 */
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("DoubleValueToken: {Value}")]
    class DoubleValueToken : ValueToken
    {
        public double Value { get; set; }

        internal DoubleValueToken()
        {
            Value = default(double);
        }

        internal DoubleValueToken(double value)
        {
            Value = value;
        }
    }
}
