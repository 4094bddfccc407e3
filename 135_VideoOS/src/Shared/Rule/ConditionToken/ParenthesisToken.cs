using System;

namespace VideoOS.Shared.Rule.ConditionToken
{
    internal class ParenthesisToken : IToken
    {
        /// <summary>
        /// The base parenthesis precedence is the precedence that the all ( and ) tokens will have. 
        /// </summary>
        protected const int _baseParenthesisPrecedence = 100000;
        
        /// <summary>
        /// internal constructor, derived tokens expose a singleton Instance.
        /// </summary>
        internal ParenthesisToken()
        {

        }

        #region IToken Members
        public TokenType Type
        {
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
        #endregion
    }

    /// <summary>
    /// Left and right parentheses have the same type and precedence and are told apart only by
    /// reference to their singleton instances.
    /// </summary>
    internal class RightParenthesisToken : ParenthesisToken
    {
        /// <summary>
        /// private constructor
        /// </summary>
        private RightParenthesisToken()
        {
        }

        private static RightParenthesisToken _instance = new RightParenthesisToken();
        /// <summary>
        /// the singleton instance.
        /// </summary>
        public static RightParenthesisToken Instance
        {
            get { return _instance; }
        }
    }

    internal class LeftParenthesisToken : ParenthesisToken
    {
        /// <summary>
        /// private constructor
        /// </summary>
        private LeftParenthesisToken()
        {
        }

        private static LeftParenthesisToken _instance = new LeftParenthesisToken();
        /// <summary>
        /// the singleton instance.
        /// </summary>
        public static LeftParenthesisToken Instance
        {
            get { return _instance; }
        }
    }
}
