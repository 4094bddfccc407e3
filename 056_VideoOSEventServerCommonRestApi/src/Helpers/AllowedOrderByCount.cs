using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.EventServer.Common.RestApi.Helpers
{
	/// <summary>
	/// Validation attribute for the amount of ordering fields to be used in criteria
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class AllowedOrderByCount : ValidationAttribute
	{
		/// <summary>
		/// Allowed number of allowed ordering statements
		/// </summary>
		public int MaxOrdersCount = int.MaxValue;

		/// <inheritdoc />
		public override bool IsValid(object value)
		{
			// A null value passes, and by default MaxOrdersCount places no limit.
			if (value == null) return true;

			if (value is OrdersBy orders)
			{
				// The limit is inclusive: with MaxOrdersCount 2, two orderings pass and three
				// fail.
				return orders.Count <= MaxOrdersCount;
			}

			throw new NotImplementedException($"Type {value.GetType()} is not supported by this operator");
		}

		/// <inheritdoc />
		public override string FormatErrorMessage(string name)
		{
			return $"Only supports ordering by at most {MaxOrdersCount} statements";
		}
	}
}
