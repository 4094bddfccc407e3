/*
 * Binary equality operator, used through one shared instance. It pops two already-evaluated value
 * tokens and compares them only when their runtime types match exactly. It then pushes a
 * BooleanValueToken with the outcome.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Collections;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("EqualsOperatorToken")]
    class EqualsOperatorToken : OperatorToken, IEvaluate
    {
        /// <summary>
        /// 10 + 3 = 13, the highest binary precedence shown, so "a = b and c" evaluates the
        /// comparison before the AND.
        /// </summary>
        const int _precedence = _baseOperatorPrecedence + 3;
        static private EqualsOperatorToken _instance = new EqualsOperatorToken();

        private EqualsOperatorToken() : base()
        {
        }

        public static EqualsOperatorToken Instance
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
            // The right operand is popped first because it sits on top of the stack.
            IToken operand2 = (IToken) resultStack.Pop();
            IToken operand1 = (IToken) resultStack.Pop();
            bool resultFlag = false;
            // If the exact types differ, the result stays false. For example, IntegerValueToken 1
            // against DoubleValueToken 1.0 gives false. Two NullValueTokens give true. A matching
            // pair of any other type, such as two ObjectValueTokens or two array tokens, reaches
            // the throw.
            if (operand1.GetType() == operand2.GetType())
            {
                if (operand1 is BooleanValueToken)
                {
                    BooleanValueToken _operand1 = (BooleanValueToken) operand1;
                    BooleanValueToken _operand2 = (BooleanValueToken) operand2;
                    resultFlag = (_operand1.Value == _operand2.Value);
                }
                else if (operand1 is StringValueToken)
                {
                    StringValueToken _operand1 = (StringValueToken) operand1;
                    StringValueToken _operand2 = (StringValueToken) operand2;
                    // String == compares the contents ordinally and case-sensitively, so "Abc"
                    // does not equal "abc".
                    resultFlag = (_operand1.Value == _operand2.Value);
                }
                else if (operand1 is IntegerValueToken)
                {
                    IntegerValueToken _operand1 = (IntegerValueToken) operand1;
                    IntegerValueToken _operand2 = (IntegerValueToken) operand2;
                    resultFlag = (_operand1.Value == _operand2.Value);
                }
                else if (operand1 is DoubleValueToken)
                {
                    DoubleValueToken _operand1 = (DoubleValueToken) operand1;
                    DoubleValueToken _operand2 = (DoubleValueToken) operand2;
                    // This is an exact double comparison, so values that differ only by rounding
                    // compare as unequal.
                    resultFlag = (_operand1.Value == _operand2.Value);
                }
                else if (operand1 is NullValueToken)
                    resultFlag = true;
                else 
                    throw new InvalidRuleException("Unexpected token popped from stack during evaluation of rule condition");
          
            }
            BooleanValueToken resultToken = new BooleanValueToken();
            resultToken.Value = resultFlag;

            resultStack.Push(resultToken);
        }
    }
}
