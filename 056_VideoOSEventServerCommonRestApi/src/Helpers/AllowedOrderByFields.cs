using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace VideoOS.EventServer.Common.RestApi.Helpers
{
	/// <summary>
	/// Validation attribute for the allowed ordering fields to be used in criteria
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class AllowedOrderByFields : ValidationAttribute
	{
		/// <summary>
		/// Array containing the allowed ordering fields
		/// </summary>
		public string[] AllowedFields { get; set; }

		/// <inheritdoc />
		public override bool IsValid(object value)
		{
			if (value == null) return true;

			if (value is OrdersBy orderBy)
			{
				// Leaving AllowedFields unset allows any field.
				if (AllowedFields == null) return true;

				// Field names are compared with the default, case-sensitive string comparison.
				var valueOperators = orderBy.Select(item => item.Field).ToHashSet();
				valueOperators.ExceptWith(AllowedFields);

				return valueOperators.Count == 0;
			}

			throw new NotImplementedException(string.Format("Type {0} is not supported by this operator", value.GetType()));
		}

		/// <inheritdoc />
		public override string FormatErrorMessage(string name)
		{
			return $"Only supports ordering by the following fields: {string.Join(", ", AllowedFields)}";
		}
	}
}
