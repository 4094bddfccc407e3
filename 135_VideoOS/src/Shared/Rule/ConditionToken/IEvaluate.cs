/*
 * Classifies condition tokens and lets a token evaluate itself against a trigger event, working on
 * a shared result stack.
 */
using System.Collections;

namespace VideoOS.Shared.Rule.ConditionToken
{
	internal enum TokenType
	{
		Value,
		Operator,
		UnaryOperator,
		Parenthesis,
		Function
	}

	internal interface IEvaluate
	{
		void Evaluate(TriggerEvent triggerEvent, Stack resultStack);
	}
}
