/*
 * Marks a closing parenthesis, used through one shared instance. Its type and precedence come from
 * ParenthesisToken, and it has no evaluation of its own.
 */
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("RightParenthesisToken")]
    class RightParenthesisToken : ParenthesisToken
    {
        static private RightParenthesisToken _instance = new RightParenthesisToken();

        private RightParenthesisToken() : base()
        {
        }

        public static RightParenthesisToken Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}
