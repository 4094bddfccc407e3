using System.Collections;

namespace VideoOS.Shared.Rule.ConditionToken
{
	/// <summary>
	/// The NOTWITHINTIMEPROFILE function takes a time profile name and returns TRUE if
	/// current time is not inside the time profile
	/// </summary>
	internal class NotWithinTimeProfileFunctionToken : FunctionToken, IEvaluate
	{
        private NotWithinTimeProfileFunctionToken()
        {
        }        

        public static NotWithinTimeProfileFunctionToken Instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// Consumes two operands and always pushes exactly one boolean, so the stack shrinks by
        /// one.
        /// </summary>
        public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
		{	
			ObjectValueToken OT;
			StringValueToken SVT;
			BooleanValueToken BVT = new BooleanValueToken();

			// The engine object token must be on top, with the profile name beneath it; any other
			// order throws an InvalidCastException.
			OT = (ObjectValueToken)resultStack.Pop();
			SVT = (StringValueToken)resultStack.Pop();

			// Default desired result is false
			BVT.Value = false;

            RuleEngine ruleEngine = (RuleEngine)OT.Value;
            ITimeProfile timeProfile = ruleEngine.TimeProfileConfiguration.GetTimeProfile(SVT.Value);

            // Check if time profile exists
            if (timeProfile != null)
            {
                // Tests the event's local time, not the current time.
                BVT.Value = !timeProfile.EvaluateTime(triggerEvent.Time.ToLocalTime());
            }
			resultStack.Push(BVT);
		}
        private static NotWithinTimeProfileFunctionToken _instance = new NotWithinTimeProfileFunctionToken();
	};
}
