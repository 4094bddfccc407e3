/*
 * Pushes a BooleanValueToken that tells whether the rule engine is in failover mode. The single
 * argument is an ObjectValueToken whose Value must be the RuleEngine; any other object makes the
 * cast throw. The stack depth is unchanged, since one token is popped and one is pushed.
 */
using System.Collections;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("IsFailoverFunctionToken")]
    class IsFailoverFunctionToken : FunctionToken, IEvaluate
    {
        IsFailoverFunctionToken()
        {
        }

        public static IsFailoverFunctionToken Instance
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

            BooleanValueToken newToken = new BooleanValueToken(ruelEngine.IsFailover);

            resultStack.Push(newToken);
        }

        private static IsFailoverFunctionToken _instance = new IsFailoverFunctionToken();

    }
}
