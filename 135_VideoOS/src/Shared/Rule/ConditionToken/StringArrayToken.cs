using System;

namespace VideoOS.Shared.Rule.ConditionToken
{
	/// <summary>
	/// Defines an array of value token which can be combined within a condition token.
	/// </summary>
    internal class StringArrayToken : ValueToken
    {
        private String[] _value;

		/// <summary>
		/// Initializes a new instance of the StringArrayToken class.
		/// </summary>
		internal StringArrayToken ()
		{
            // Starts as an empty array, so Value is not null unless a caller sets it to null.
            _value = new String[0];
		}

		/// <summary>
		/// Gets or sets the values.
		/// </summary>
		/// <value>An array of strings.</value>
		public String[] Value
		{
			get { return _value; }
			set { _value = value; }
		}
    }
}
