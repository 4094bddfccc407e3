/*
 * Holds an integer array value for a condition expression; it starts as an empty array, not null.
 */
namespace VideoOS.Shared.Rule.ConditionToken
{
	internal class IntegerArrayToken : ValueToken
	{
		private int[] _value;

		// Constructor
		internal IntegerArrayToken()
		{
			_value = new int[0];
		}

		public int[] Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}
	}
}
