/*
 * Base for every literal token. Evaluating one pushes the token itself onto the result stack, so
 * operators and functions later pop it as an operand.
 */
using System;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    abstract class ValueToken : IToken, IEvaluate
    {
        internal ValueToken()
        {
        }

        public TokenType Type
        {
            get
            {
                return TokenType.Value;
            }
        }

        public int Precedence
        {
            get
            {
                // Zero is below every operator and parenthesis precedence shown.
                return 0;
            }
        }

        public void Evaluate(TriggerEvent triggerEvent, System.Collections.Stack resultStack)
        {
            resultStack.Push(this);
        }
    }
}
