/*
 * Base for condition function tokens. Type and Precedence are not virtual, so every function token
 * reports TokenType.Function and the same precedence of 1000.
 */
using System;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    abstract class FunctionToken : IToken
    {
        protected const int _baseFunctionPrecedence = 1000;

        internal FunctionToken()
        {
        }

        public TokenType Type
        {
            get
            {
                return TokenType.Function;
            }
        }

        public int Precedence
        {
            get
            {
                return _baseFunctionPrecedence;
            }
        }
    }
}
