/*
 * Reads a rule variable through the rule engine's variable manager and pushes it as an integer,
 * string or null token. Three arguments are popped: two GUID strings on top, and beneath them an
 * ObjectValueToken holding the RuleEngine.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("GetVariableFunctionToken")]
    class GetVariableFunctionToken : FunctionToken, IEvaluate
    {
        GetVariableFunctionToken()
        {
        }

        public static GetVariableFunctionToken Instance
        {
            get
            {
                return _instance;
            }
        }

        public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            StringValueToken parameter2 = (StringValueToken)resultStack.Pop();
            StringValueToken parameter1 = (StringValueToken)resultStack.Pop();
            ObjectValueToken parameter0 = (ObjectValueToken)resultStack.Pop();

            // Both strings go through new Guid, which throws FormatException if either one is not
            // a valid GUID.
            string variableValue = ((RuleEngine)parameter0.Value).RuleVariableManager.GetVariableValue(new Guid(parameter1.Value), new Guid(parameter2.Value));
            
            ValueToken newToken = null;

            if (!string.IsNullOrEmpty(variableValue))
            {
                int parsedIntValue;
                // Only whole numbers become an IntegerValueToken: "42" gives 42, while "3.5" or
                // "abc" become string tokens. A null or empty value gives a NullValueToken.
                if (int.TryParse(variableValue, out parsedIntValue))
                {
                    newToken = new IntegerValueToken(parsedIntValue);
                }
                else
                {
                    newToken = new StringValueToken(variableValue);
                }
            }
            else
            {
                newToken = new NullValueToken();
            }

            resultStack.Push(newToken); 
        }

        private static GetVariableFunctionToken _instance = new GetVariableFunctionToken();

    }
}
