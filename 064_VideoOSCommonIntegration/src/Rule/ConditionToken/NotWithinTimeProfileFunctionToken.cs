/*
 * Condition function that is true when the event time falls outside a time profile. It expects a
 * GUID string argument and the rule engine object on the stack. It asks the engine's time profile
 * configuration about the event time and pushes the negated answer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("NotWithinTimeProfileFunctionToken")]
    class NotWithinTimeProfileFunctionToken : FunctionToken, IEvaluate 
    {
        static private NotWithinTimeProfileFunctionToken _instance = new NotWithinTimeProfileFunctionToken();

        private NotWithinTimeProfileFunctionToken () : base()
        {
        }

        public static NotWithinTimeProfileFunctionToken Instance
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
            // new Guid throws on a malformed string. The profile's answer is inverted here, so
            // being inside the profile yields false.
            resultToken.Value = !ruleEngine.TimeProfileConfiguration.EvaluateTimeProfile(new Guid(guidToken.Value), triggerEvent.Time);

            resultStack.Push(resultToken);
        }
    }
}
