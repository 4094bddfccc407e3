using System.Collections;

namespace VideoOS.Shared.Rule.ConditionToken
{
	/// <summary>
	/// Summary description for NotUnaryOperatorToken.
	/// </summary>
	internal class NotUnaryOperatorToken : UnaryOperatorToken, IEvaluate
	{
		/// <summary>
		/// The precedence value ranks this operator against other operator tokens when conditions
		/// are parsed.
		/// </summary>
		private const int _precedence = 101;
		/// <summary>
		/// One shared instance serves every condition, so the token must hold no per-evaluation
		/// state.
		/// </summary>
		private static NotUnaryOperatorToken _instance = new NotUnaryOperatorToken();

		/// <summary>
		/// Private constructor, as only one instance needed. It is a singleton class. Usage:
		/// NotUnaryOperatorToken.Instance.
		/// </summary>
		private NotUnaryOperatorToken()
		{
		}

		public static NotUnaryOperatorToken Instance
		{
			get { return _instance; }
		}

		public override int Precedence
		{
			get { return _precedence; }
		}

		public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
		{
			// The operand must already be on the stack as a boolean token; another token type
			// throws an invalid cast.
			BooleanValueToken operand = (BooleanValueToken)resultStack.Pop();
			// A new token is pushed rather than flipping the operand, which leaves the popped
			// token unchanged.
			BooleanValueToken result = new BooleanValueToken();
			result.Value = !(operand.Value);
			resultStack.Push(result);
		}
	}
}
