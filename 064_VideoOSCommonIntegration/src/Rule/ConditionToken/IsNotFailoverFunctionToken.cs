/*
 * Pushes the negation of the rule engine's IsFailover flag as a BooleanValueToken. The single
 * argument is an ObjectValueToken whose Value must be the RuleEngine; any other object makes the
 * cast throw.
 */
using System.Collections;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("IsNotFailoverFunctionToken")]
    class IsNotFailoverFunctionToken : FunctionToken, IEvaluate
    {
        IsNotFailoverFunctionToken()
        {
        }

        public static IsNotFailoverFunctionToken Instance
        {
            get
            {
                return _instance;
            }
        }

        public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            ObjectValueToken parameter1 = (ObjectValueToken)resultStack.Pop();

            RuleEngine ruelEngine = (RuleEngine)parameter1.Value;

            // The stack depth stays the same, since one argument is popped and one result is
            // pushed.
            BooleanValueToken newToken = new BooleanValueToken(!ruelEngine.IsFailover);

            resultStack.Push(newToken);
        }

        private static IsNotFailoverFunctionToken _instance = new IsNotFailoverFunctionToken();

    }
}
