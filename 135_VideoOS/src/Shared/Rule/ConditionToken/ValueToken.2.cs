namespace VideoOS.Shared.Rule.ConditionToken
{
	/// <summary>
	/// Defines a value token, which can be combined within a condition token.
	/// </summary>
	internal abstract class ValueToken : Token
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="ValueToken"/> class.
		/// </summary>
		internal ValueToken()
		{
		}
	}
}
