namespace VideoOS.Shared.Rule.ConditionToken
{
	/// <summary>
	/// Defines an integer value token which can be combined within a condition token
	/// </summary>
	internal class IntegerValueToken : ValueToken
	{
		private int _value;

		/// <summary>
		/// Initializes a new instance of the IntegerValueToken class. The value of the token is initialized to 0.
		/// </summary>
		internal IntegerValueToken()
		{
			// A new token holds 0 until Value is set.
			_value = 0;
		}
		
		/// <summary>
		/// Gets or sets the value of the token.
		/// </summary>
		/// <value>Integer value of the token</value>
		public int Value
		{
			get { return _value; }
			set { _value = value; }
		}		
	}
}
