/*
 * Checks that a filter dictionary keyed by Operator uses only the operators listed in
 * AllowedOperators, and builds an error message listing them; a null value or a null allowed list
 * passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Common.RestApi.Helpers
{
	/// <summary>
	/// Validation attribute for the allowed operators to be used in criteria
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class AllowedFilterByOperators : ValidationAttribute
	{
		/// <summary>
		/// Array containing the allowed operators
		/// </summary>
		public Operator[] AllowedOperators { get; set; }

		/// <inheritdoc />
		public override bool IsValid(object value)
		{
			if (value == null) return true;

			if (value is IDictionary<Operator, object> filterBy)
			{
				if (AllowedOperators == null) return true;

				// Set difference: removing every allowed operator leaves only the disallowed keys.
				// For example, keys {Equals, Contains} with allowed {Equals} leave {Contains}, so
				// the count is 1 and the value fails.
				var valueOperators = filterBy.Keys.ToHashSet();
				valueOperators.ExceptWith(AllowedOperators);

				return valueOperators.Count == 0;
			}

			throw new NotImplementedException(string.Format("Type {0} is not supported by this operator", value.GetType()));
		}

		/// <inheritdoc />
		public override string FormatErrorMessage(string name)
		{
			var allowedOperators = string.Join(", ", AllowedOperators.Select(StringToOperatorMapper.ConvertEnumToStringToEnum));

			return $"Only supports the following filtering operators: {allowedOperators}";
		}
	}
}
