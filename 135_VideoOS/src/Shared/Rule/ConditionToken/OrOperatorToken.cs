/*
 * Evaluates the logical or of condition expressions through one shared instance: it pops two
 * boolean results from the stack and pushes their disjunction.
 */
using System.Collections;

namespace VideoOS.Shared.Rule.ConditionToken
{
	/// <summary>
	/// Represents an '---or---' operator in a condition expression.
	/// </summary>
	internal class OrOperatorToken : OperatorToken, IEvaluate
	{
		const int _precedence = 11;
		private static OrOperatorToken _instance = new OrOperatorToken();

		// Private constructor. 
		private OrOperatorToken()
		{}

		// Operator precedence
		public override int Precedence { get { return _precedence; } }

		// Singleton
		public static OrOperatorToken Instance { get { return _instance; } }

		#region IEvaluate Members
		public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
		{
			BooleanValueToken right;
			BooleanValueToken left;
			BooleanValueToken result;

			// Right pops first since it was pushed last; both entries must be boolean tokens or
			// the casts throw.
			right = (BooleanValueToken)resultStack.Pop();
			left = (BooleanValueToken)resultStack.Pop();

			result = new BooleanValueToken();
			result.Value = right.Value || left.Value;
			resultStack.Push(result);
		}
		#endregion
	}
}
