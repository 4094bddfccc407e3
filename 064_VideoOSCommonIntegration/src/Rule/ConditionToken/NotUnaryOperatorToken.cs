/*
 * Logical NOT for rule conditions, used through one shared instance. It pops a single boolean
 * result from the evaluation stack and pushes a new BooleanValueToken holding its negation.
 */
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    class NotUnaryOperatorToken : UnaryOperatorToken, IEvaluate
    {
        /// <summary>
        /// 100 + 1 = 101. This is above every binary operator (11 to 13), so "not a and b" negates
        /// a before the AND.
        /// </summary>
        const int _precedence = _baseUnaryOperatorPrecedence + 1;
        static private NotUnaryOperatorToken _instance = new NotUnaryOperatorToken();

        private NotUnaryOperatorToken() : base()
        {
        }

        public static NotUnaryOperatorToken Instance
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
            // The operand must be a BooleanValueToken, or the cast throws.
            BooleanValueToken operand1 = (BooleanValueToken) resultStack.Pop();

            BooleanValueToken resultToken = new BooleanValueToken();
            resultToken.Value = !operand1.Value;

            resultStack.Push(resultToken);
        }
    }
}
