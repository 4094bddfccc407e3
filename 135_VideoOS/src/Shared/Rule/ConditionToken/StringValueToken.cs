namespace VideoOS.Shared.Rule.ConditionToken 
{
	/// <summary>
	/// Strign value when token is part of a "string compare" type condition. Otherwize ignored.
	/// </summary>
	internal class StringValueToken:ValueToken
	{

		 #region StringCondition class definitions

		private string _value;

		internal StringValueToken()
		{
			// Starts as an empty string, not null; the setter still stores null unchanged.
			_value = string.Empty;
		}

		public string Value
		{
			get{return _value;}
			set{_value = value;}
		}

		#endregion StringCondition class definitions
	}
}
