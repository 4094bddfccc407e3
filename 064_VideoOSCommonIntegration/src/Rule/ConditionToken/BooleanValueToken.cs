/*
 * Value token carrying a bool. The parameterless constructor gives false. Operator and function
 * tokens push these as their results.
 */
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("BooleanValueToken: {Value}")]
    class BooleanValueToken : ValueToken	
    {
        public bool Value { get; set; }

        internal BooleanValueToken()
        {
            Value = false;
        }

        internal BooleanValueToken(bool value)
        {
            Value = value;
        }
    }
}
