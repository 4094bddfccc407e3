/*
 * Logical OR for rule conditions, used through one shared instance. It pops two boolean results
 * from the evaluation stack and pushes one new BooleanValueToken holding their disjunction.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("OrOperatorToken")]
    class OrOperatorToken : OperatorToken, IEvaluate 
    {
        /// <summary>
        /// 10 + 1 = 11, the lowest binary precedence shown, so OR groups last. For example, "a or b
        /// and c" becomes "a or (b and c)".
        /// </summary>
        const int _precedence = _baseOperatorPrecedence + 1;
        static private OrOperatorToken _instance = new OrOperatorToken();

        private OrOperatorToken () : base()
        {
        }

        public static OrOperatorToken Instance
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
            // The right operand is popped first. Both operands must be BooleanValueToken, or the
            // cast throws.
            BooleanValueToken operand2 = (BooleanValueToken) resultStack.Pop();
            BooleanValueToken operand1 = (BooleanValueToken) resultStack.Pop();

            BooleanValueToken resultToken = new BooleanValueToken();
            resultToken.Value = operand1.Value || operand2.Value;

            resultStack.Push(resultToken);
        }
    }
}
