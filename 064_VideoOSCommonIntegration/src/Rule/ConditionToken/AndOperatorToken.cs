/*
 * Logical AND for rule conditions, used through one shared instance because the constructor is
 * private. When evaluated, it pops two boolean results from the evaluation stack and pushes one
 * new BooleanValueToken holding their conjunction.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("AndOperatorToken")]
    class AndOperatorToken : OperatorToken, IEvaluate
    {
        /// <summary>
        /// 10 + 2 = 12. This is above OR (11) and below equals (13), so "a or b and c" groups as "a
        /// or (b and c)".
        /// </summary>
        const int _precedence = _baseOperatorPrecedence + 2;
        static private AndOperatorToken _instance = new AndOperatorToken();

        private AndOperatorToken() : base()
        {
        }

        public static AndOperatorToken Instance
        {
            get
            {
                return _instance;
            }
        }

        public override int Precedence
        {
            get { return _precedence; }
        }
        
        virtual public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            // The right operand is on top because it was pushed last. Both operands must be
            // BooleanValueToken, or the cast throws.
            BooleanValueToken operand2 = (BooleanValueToken) resultStack.Pop();
            BooleanValueToken operand1 = (BooleanValueToken) resultStack.Pop();

            BooleanValueToken resultToken = new BooleanValueToken();
            resultToken.Value = operand1.Value && operand2.Value;

            resultStack.Push(resultToken);
        }
    }
}
