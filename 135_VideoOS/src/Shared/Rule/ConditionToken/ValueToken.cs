using System;
using System.Collections;

using VideoOS.Shared.Rule.ConditionToken.Primitive;
namespace VideoOS.Shared.Rule.ConditionToken
{
    /// <summary>
    /// ValueToken encapsulates "values" for tokens - this could beactual values like 1,7 or 42 as well as references
    /// or definitions of values - like in the data model, e.g. Device.Name - which will be used to look up the device
    /// name and replace it with the actual device name
    /// </summary>
    internal abstract class ValueToken : IToken, IEvaluate
    {
        internal ValueToken()
        {
        }

        public TokenType Type
        {
            get { return TokenType.Value; }
        }

        public int Precedence
        {
            // Values bind tightest, so they never outrank operators when the expression is
            // ordered.
            get { return 0; }
        }

        //==================================================================================
        // Implements IEvaluate
        public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            // A value evaluates to itself: it is pushed unchanged so an operator further up can
            // pop and resolve it.
            resultStack.Push(this);
        }
    }
}
