/*
 * Marks an opening parenthesis, used through one shared instance. Its type and precedence come
 * from ParenthesisToken, and it has no evaluation of its own.
 */
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("LeftParenthesisToken")]
    class LeftParenthesisToken : ParenthesisToken
    {
        static private LeftParenthesisToken _instance = new LeftParenthesisToken();

        private LeftParenthesisToken() : base()
        {
        }

        public static LeftParenthesisToken Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}
