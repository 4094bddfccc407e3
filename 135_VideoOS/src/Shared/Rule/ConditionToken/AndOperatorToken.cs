using System.Collections;

namespace VideoOS.Shared.Rule.ConditionToken
{
    /// <summary>
    /// Singleton: the constructor is private and all callers share Instance, which holds no
    /// per-call state.
    /// </summary>
    internal class AndOperatorToken : OperatorToken, IEvaluate
    {
        /// <summary>
        /// Precedence 12 sets where AND binds relative to other operators when the expression is
        /// ordered.
        /// </summary>
        const int _precedence = 12;

        AndOperatorToken()
        {
        }
        static AndOperatorToken _instance = new AndOperatorToken();
        public static AndOperatorToken Instance
        {
            get
            {
                return _instance;
            }
        }
        public override int Precedence
        {
            get
            {
                return _precedence;
            }
        }
        /// <summary>
        /// Evaluate - do the boolean And operation
        /// </summary>
        /// <param name="triggerEvent">The event to use as input to whether the condition is satisfied or not</param>
        /// <param name="resultStack">The stack containing tokens to operate on</param>
        public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            // Needs two BooleanValueTokens on top of the stack; fewer items or any other token
            // type throws. Both operands are always popped, so there is no short-circuit.
            BooleanValueToken left = (BooleanValueToken)resultStack.Pop();
            BooleanValueToken right = (BooleanValueToken)resultStack.Pop();
            BooleanValueToken mid = new BooleanValueToken();
            mid.Value = left.Value && right.Value;
            // The result goes back on the stack in place of the two operands, leaving it one
            // shorter.
            resultStack.Push(mid);
        }
    }
}
