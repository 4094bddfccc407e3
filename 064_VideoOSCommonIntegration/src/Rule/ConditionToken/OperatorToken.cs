using System;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    /// <summary>
    /// Base for binary operators. Their precedences sit just above 10, below unary operators at
    /// 100+ and parentheses at 100000.
    /// </summary>
    abstract class OperatorToken : IToken
    {
        protected const int _baseOperatorPrecedence = 10;
        
        internal OperatorToken() {}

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
