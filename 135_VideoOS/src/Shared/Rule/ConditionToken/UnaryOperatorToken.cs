/*
 * Base for unary operator condition tokens: each reports the Operator token type, while subclasses
 * supply their precedence.
 */
using System;

namespace VideoOS.Shared.Rule.ConditionToken
{
    abstract internal class UnaryOperatorToken : IToken
    {
        protected const int _baseUnaryOperatorPrecedence = 100;

        public abstract int Precedence { get; }

        /// <summary>
        /// Internal, so only types within this assembly can derive from it.
        /// </summary>
        internal UnaryOperatorToken()
        {
        }

        public TokenType Type
        {
            get { return TokenType.Operator; }
        }
    }
}
