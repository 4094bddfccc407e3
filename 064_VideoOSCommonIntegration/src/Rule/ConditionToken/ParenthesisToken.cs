/*
 * Shared base for the two parenthesis tokens. It reports the Parenthesis token type and a fixed
 * precedence.
 */
using System;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    class ParenthesisToken : IToken
    {
        /// <summary>
        /// 100000 is far above the unary (101) and binary (11 to 13) precedences, so parentheses
        /// outrank every operator shown.
        /// </summary>
        protected const int _baseParenthesisPrecedence = 100000;
        
        internal ParenthesisToken() {}

        public TokenType Type { 
            get
            {
                return TokenType.Parenthesis;
            }
        }

        public int Precedence
        {
            get 
            {
                return _baseParenthesisPrecedence;
            }
        }
    }
}
