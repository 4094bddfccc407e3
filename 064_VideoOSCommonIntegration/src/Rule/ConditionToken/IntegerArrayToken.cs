/*
 * Value token holding an int array. It starts empty, not null, so Length is zero.
 */
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("IntegerArrayToken: Count: {Value.Length}")]
    class IntegerArrayToken : ValueToken	
    {
        public int[] Value { get; set; }

        internal IntegerArrayToken()
        {
            Value = new int[0];
        }
    }
}
