using System;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    /// <summary>
    /// Base for one-operand operators. Its base of 100 ranks them above binary operators (10+) and
    /// below parentheses (100000).
    /// </summary>
    abstract class UnaryOperatorToken : IToken
    {
        protected const int _baseUnaryOperatorPrecedence = 100;
        
        internal UnaryOperatorToken() {}

        public TokenType Type { 
            get
            {
                return TokenType.Operator;
            }
        }

        /// <summary>
        /// The higher the precedence the earlier the expression should be executed.
        /// </summary>
        public abstract int Precedence { get; }
    }
}
