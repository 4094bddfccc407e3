using System;
using System.Collections.Generic;

namespace VideoOS.Shared.Rule.ConditionToken
{
    /// <summary>
    /// Represents a token implementing an operator
    /// </summary>
    abstract class OperatorToken : IToken
    {
        /// <summary>
        /// Internal constructor keeps operator types inside this assembly.
        /// </summary>
        internal OperatorToken() { }

        /// <summary>
        /// Specifies the precedence of an operator relative to other operators
        /// </summary>
        public abstract int Precedence { get; }

        /// <summary>
        /// Every operator reports TokenType.Operator; subclasses differ only in precedence and
        /// evaluation.
        /// </summary>
        public TokenType Type { get { return TokenType.Operator; } }

        /// <summary>
        /// The number that should be added to an operator precedence
        /// </summary>
        protected const int _baseOperatorPrecedence = 10;
    }

    /// <summary>
    /// Represents an equals operator
    /// </summary>
    class EqualsOperatorToken : OperatorToken, IEvaluate
    {
        private EqualsOperatorToken() { }

        /// <summary>
        /// Stateless singleton; all state lives on the result stack passed to Evaluate.
        /// </summary>
        private static EqualsOperatorToken _instance = new EqualsOperatorToken();
        public static EqualsOperatorToken Instance { get { return _instance; } }

        /// <summary>
        /// Precedence 13, i.e. 3 above the base of 10.
        /// </summary>
        private const int _precedence = _baseOperatorPrecedence + 3;
        public override int Precedence { get { return _precedence; } }

        public void Evaluate(TriggerEvent triggerEvent, System.Collections.Stack resultStack)
        {
            // Pops the right operand first; the left must be the same token type or the cast below
            // throws InvalidCastException.
            IToken value = (IToken)resultStack.Pop(); // get operand

            // perform operation
            if (value is BooleanValueToken)
            {
                BooleanValueToken bValue = (BooleanValueToken)value;
                BooleanValueToken b1 = (BooleanValueToken)resultStack.Pop();

                BooleanValueToken v = new BooleanValueToken();
                v.Value = (bValue.Value == b1.Value);

                resultStack.Push(v); // push result onto stack
            }
            else if (value is StringValueToken)
            {
                StringValueToken bValue = (StringValueToken)value;
                StringValueToken b1 = (StringValueToken)resultStack.Pop();

                BooleanValueToken v = new BooleanValueToken();
                // Ordinal, case-sensitive comparison; two null values compare equal.
                v.Value = string.Equals(bValue.Value, b1.Value);

                resultStack.Push(v); // push result onto stack
            }
            else if (value is IntegerValueToken)
            {
                IntegerValueToken bValue = (IntegerValueToken)value;
                IntegerValueToken b1 = (IntegerValueToken)resultStack.Pop();

                BooleanValueToken v = new BooleanValueToken();
                v.Value = (bValue.Value == b1.Value);

                resultStack.Push(v); // push result onto stack
            }
            else
            {
                // this exception probably means that there's a bug in the condition editor
                // or that an user has tampered with the condition string
                throw new InvalidRuleException("Unexpected token popped from stack during evaluation of rule condition");
            }
        }
    }
}
