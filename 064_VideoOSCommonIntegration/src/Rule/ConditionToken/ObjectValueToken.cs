/*
 * Value token wrapping an arbitrary object, null by default. The time profile functions receive
 * the rule engine this way.
 */
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("ObjectValueToken: {Value}")]
    class ObjectValueToken : ValueToken
    {
        public object Value { get; set; }

        internal ObjectValueToken()
        {
            Value = null;
        }

        internal ObjectValueToken(object value)
        {
            Value = value;
        }
    }
}
