/*
 * Marks an absent value, pushed when a metadata entry or variable is missing.
 */
namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    class NullValueToken : ValueToken
    {
        internal NullValueToken()
        {
        }
    }
}
