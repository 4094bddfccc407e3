/*
 * Condition tokens evaluate against a trigger event, pushing onto a non-generic Stack.
 */
using System.Collections;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    internal interface IEvaluate
    {
        void Evaluate(TriggerEvent triggerEvent, Stack resultStack);
    }
}
