/*
 * Rule condition that pushes a boolean onto the evaluation stack: true only when the trigger
 * event's time, converted to local time, falls within the named time profile, and false when no
 * profile has that ID.
 */
using System.Collections;

namespace VideoOS.Shared.Rule.ConditionToken
{
	internal class WithinTimeProfileFunctionToken : FunctionToken, IEvaluate
	{
		private static WithinTimeProfileFunctionToken _instance = new WithinTimeProfileFunctionToken();

		private WithinTimeProfileFunctionToken()
		{
		}

		public static WithinTimeProfileFunctionToken Instance
		{
			get{return _instance;}
		}

		public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
		{
			// The rule engine comes off the top of the stack, so callers must push it after the
			// profile ID string.
			ObjectValueToken param0 = (ObjectValueToken)resultStack.Pop();
			StringValueToken param1 = (StringValueToken)resultStack.Pop();
			BooleanValueToken result = new BooleanValueToken();


			result.Value = false;
			RuleEngine ruleEngine = (RuleEngine)param0.Value;				

			ITimeProfile timeProfile = ruleEngine.TimeProfileConfiguration.GetTimeProfile(param1.Value);

			if (timeProfile != null)
				result.Value= timeProfile.EvaluateTime(triggerEvent.Time.ToLocalTime());

			resultStack.Push(result);
		}
	}
}
