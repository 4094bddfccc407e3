/*
 * Abstract base for function tokens in rule conditions. Every subclass reports the Function token
 * type and the same precedence value, 1000.
 */
using System;

namespace VideoOS.Shared.Rule.ConditionToken
{
    /// <summary>
    /// Summary description for FunctionToken.
    /// </summary>
    internal abstract class FunctionToken : IToken
    {
        #region Private Fields

        /// <summary>
        /// Protected so that subclasses can refer to the shared base precedence.
        /// </summary>
        protected const int _baseFunctionPrecedence = 1000;

        #endregion

        #region Internal Methods

        internal FunctionToken()
        {
        }

        #endregion

        #region IToken Members

        public TokenType Type { get { return TokenType.Function; } }

        public int Precedence { get { return _baseFunctionPrecedence; } }

        #endregion
    }
}
