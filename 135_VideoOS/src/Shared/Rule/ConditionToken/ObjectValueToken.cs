namespace VideoOS.Shared.Rule.ConditionToken 
{
	/// <summary>
	/// A value token that carries an object reference (the rule engine, for the time profile
	/// functions).
	/// </summary>
	internal class ObjectValueToken:ValueToken
	{
		private object _value;

		internal ObjectValueToken()
		{
			_value = null;
		}

		public object Value
		{
			get{return _value;}
			set{_value = value;}
		}
	}
}
