namespace VideoOS.Shared.Rule.ConditionToken
{
	/// <summary>
	/// Summary description for BooleanValueToken.
	/// </summary>
	internal class BooleanValueToken : ValueToken
	{
		private bool _value;

		/// <summary>
		/// Create new instance, with default value false.
		/// </summary>
		internal BooleanValueToken()
		{
			// A new token without an argument is false.
			_value = false;
		}

		internal BooleanValueToken(bool value)
		{
			_value = value;
		}

		public bool Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}
}
