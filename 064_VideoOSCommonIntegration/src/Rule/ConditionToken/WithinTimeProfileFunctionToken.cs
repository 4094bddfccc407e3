/*
 * Condition function that is true when the event time falls inside a time profile. It expects a
 * GUID string argument and the rule engine object on the stack. It pushes the engine's time
 * profile configuration answer for the event time unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("WithinTimeProfileFunctionToken")]
    class WithinTimeProfileFunctionToken : FunctionToken, IEvaluate 
    {
        static private WithinTimeProfileFunctionToken _instance = new WithinTimeProfileFunctionToken();

        private WithinTimeProfileFunctionToken () : base()
        {
        }

        public static WithinTimeProfileFunctionToken Instance
        {
            get
            {
                return _instance;
            }
        }
       
        virtual public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            // The engine object is on top and the GUID string is below it, so the engine must be
            // pushed after the GUID argument.
            ObjectValueToken ruleEngineToken = (ObjectValueToken) resultStack.Pop();
            StringValueToken guidToken = (StringValueToken)resultStack.Pop();

            BooleanValueToken resultToken = new BooleanValueToken();
            resultToken.Value = false;

            RuleEngine ruleEngine = (RuleEngine)ruleEngineToken.Value;
            // new Guid throws on a malformed string. Unlike NotWithinTimeProfileFunctionToken, the
            // answer is pushed without inversion.
            resultToken.Value = ruleEngine.TimeProfileConfiguration.EvaluateTimeProfile(new Guid(guidToken.Value), triggerEvent.Time);

            resultStack.Push(resultToken);
        }
    }
}
