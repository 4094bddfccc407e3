using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace VideoOS.IdentityServer
{
	/// <summary>
	/// Turns a single "Property op value" text filter, such as "Age gt 30", into a typed lambda
	/// that can be used for filtering.
	/// </summary>
	public class ExpressionBuilder
	{
		/// <summary>
		/// Operator keys are stored in lower case and lookups lower-case the input, so "EQ" and
		/// "eq" both match.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, ExpressionType> SupportedComparisonOperators =
			new Dictionary<string, ExpressionType>
			{
				{ "eq", ExpressionType.Equal },
				{"ne", ExpressionType.NotEqual },
				{"gt", ExpressionType.GreaterThan },
				{"ge", ExpressionType.GreaterThanOrEqual },
				{"lt", ExpressionType.LessThan },
				{"le", ExpressionType.LessThanOrEqual },
			}.ToImmutableDictionary();

		/// <summary>
		/// Generates a lambda expression ready to be used as a filter.
		/// </summary>
		/// <typeparam name="TFilterType">Type of the model to filter on.</typeparam>
		/// <param name="query">Query to create the filter from.</param>
		/// <param name="allowedSearchTerms">Optional list of allowed propertie names for the filter.</param>
		/// <returns>Expression that can be used for filtering.</returns>
		/// <exception cref="ArgumentException">Thrown if query is null or empty, or if allowedSearchTerms is empty.</exception>
		/// <exception cref="InvalidOperationException">Thrown if the query does not have the correct number of arguements.This exception is also thrown if the properties in the query do not exist in the model being filtered on.</exception>
		/// <exception cref="NotSupportedException">Thrown if the comparison operator in the query is not supported, or if the type of a value in the query is not supported.</exception>
		public static Expression<Func<TFilterType, bool>> FromString<TFilterType>(string query,
			IEnumerable<string> allowedSearchTerms = null)
		{
			return (Expression<Func<TFilterType, bool>>)FromString(query, typeof(TFilterType), allowedSearchTerms);
		}

		/// <summary>
		/// Generates a lambda expression ready to be used as a filter.
		/// </summary>
		/// <param name="query">Query to create the filter from.</param>
		/// <param name="filterModel">Model type to filter on.</param>
		/// <param name="allowedSearchTerms">Optional list of allowed propertie names for the filter.</param>
		/// <returns>Expression that can be used as a filter.</returns>
		/// <exception cref="ArgumentException">Thrown if query is null or empty.</exception>
		/// <exception cref="ArgumentNullException">Thrown if filterModel is null.</exception>
		public static LambdaExpression FromString(string query, Type filterModel, IEnumerable<string> allowedSearchTerms = null)
		{
			if (string.IsNullOrEmpty(query))
			{
				throw new ArgumentException("Value cannot be null or empty.", nameof(query));
			}

			if (filterModel == null)
			{
				throw new ArgumentNullException(nameof(filterModel));
			}

			// Anything other than a HashSet is copied into one, so the cast further down cannot
			// fail and lookups stay constant time.
			if (allowedSearchTerms != null && allowedSearchTerms is not HashSet<string>)
			{
				allowedSearchTerms = allowedSearchTerms.ToHashSet();
			}

			// An empty allow-list would reject every property, so it is refused here rather than
			// failing later on the first name.
			if (allowedSearchTerms != null && !allowedSearchTerms.Any())
			{
				throw new ArgumentException("The list of allowed search names cannot be empty.", nameof(allowedSearchTerms));
			}

			var parameterExpression = Expression.Parameter(filterModel);

			var binaryExpression = ParseQuery(query, parameterExpression, (HashSet<string>)allowedSearchTerms);

			var lambdaExpression = Expression.Lambda(binaryExpression, parameterExpression);
			return lambdaExpression;
		}

		private static Expression ParseQuery(string query, ParameterExpression parameterExpression,
			HashSet<string> allowedPropNames)
		{
			// Splitting on spaces means a value that contains a space gives more than three tokens
			// and is rejected, and so are "and"/"or" clauses.
			var splitValues = query.Split(' ', StringSplitOptions.RemoveEmptyEntries);

			if (splitValues.Length != 3)
			{
				throw new InvalidOperationException(
				    $"Filter supports the comparison operators {string.Join(", ", SupportedComparisonOperators.Keys)} and does not support logical operators.");
			}

			return ParseComparisonExpression(splitValues[0], splitValues[1], splitValues[2], parameterExpression,
				allowedPropNames);
		}

		private static Expression ParseComparisonExpression(string leftValue, string comparisonOperator, string rightValue,
			ParameterExpression parameterExpression, HashSet<string> allowedNames)
		{
			if (leftValue == null)
			{
				throw new ArgumentNullException(nameof(leftValue));
			}

			if (comparisonOperator == null)
			{
				throw new ArgumentNullException(nameof(comparisonOperator));
			}

			if (rightValue == null)
			{
				throw new ArgumentNullException(nameof(rightValue));
			}

			if (parameterExpression == null)
			{
				throw new ArgumentNullException(nameof(parameterExpression));
			}

			var leftExpression = CreateLeftExpression(leftValue, parameterExpression, allowedNames);
			// The constant is converted to the property's own type, because MakeBinary needs both
			// sides to have matching types.
			var rightExpression = CreateRightExpression(rightValue, leftExpression.Type);
			var comparisonExpression = CreateComparisonExpression(comparisonOperator, leftExpression, rightExpression);

			return comparisonExpression;
		}

		private static Expression CreateComparisonExpression(string comparisonOperator, Expression leftExpression,
			ConstantExpression rightExpression)
		{
			if (!SupportedComparisonOperators.ContainsKey(comparisonOperator.ToLower()))
			{
				throw new NotSupportedException($"The comparison operator '{comparisonOperator}' is not supported.");
			}

			var expressionType = SupportedComparisonOperators[comparisonOperator.ToLower()];

			return Expression.MakeBinary(expressionType, leftExpression, rightExpression);
		}

		private static ConstantExpression CreateRightExpression(string value, Type propertyType)
		{
			// Only value types, string and DateTime can be compared; any other reference type
			// property is refused.
			if (!IsValueType(propertyType))
			{
				throw new NotSupportedException($"The type of '{propertyType.Name}' is not supported for comparisons.");
			}

			var convertedValue = ConvertValue(value, propertyType);

			return Expression.Constant(convertedValue, propertyType);
		}

		private static bool IsValueType(Type propertyType)
		{
			return propertyType.IsValueType || propertyType == typeof(string) || propertyType == typeof(DateTime);
		}

		private static object ConvertValue(string expressionValue, Type propertyType)
		{
			// "null" in any casing becomes a null constant; Expression.Constant then fails unless
			// the property type can hold null.
			if (expressionValue.Equals("null", StringComparison.CurrentCultureIgnoreCase))
			{
				return null;
			}

			// For a nullable property the text is parsed as the inner type, e.g. "5" for int?
			// becomes the int 5.
			var propertyUnderlyingType = Nullable.GetUnderlyingType(propertyType) ?? propertyType;

			try
			{
				// Convert.ChangeType cannot produce DateTimeOffset, so the text is parsed as a
				// DateTime using the invariant culture and then wrapped.
				if (propertyUnderlyingType == typeof(DateTimeOffset))
				{
					var dateTime =
						(DateTime)Convert.ChangeType(expressionValue, typeof(DateTime), CultureInfo.InvariantCulture);
					return new DateTimeOffset(dateTime);
				}

				// This conversion uses the current culture, so decimal and date formats follow the
				// server's locale.
				return Convert.ChangeType(expressionValue, propertyUnderlyingType);
			}
			catch (FormatException rx)
			{
				throw new InvalidOperationException(
					$"Cannot convert the value '{expressionValue}' to the type {propertyType.Name}.", rx);
			}
		}

		private static Expression CreateLeftExpression(string leftValue,
			ParameterExpression parameterExpression, HashSet<string> allowedNames)
		{
			var property = FindPropertyInfo(leftValue, parameterExpression.Type, allowedNames);

			if (property == null)
			{
				throw new InvalidOperationException(
					$"No property with the name '{leftValue}' exists on the model {parameterExpression.Type.Name}.");
			}

			return Expression.Property(parameterExpression, property);
		}

		/// <summary>
		/// Names match without regard to case, e.g. "age" finds Age, but the allow-list is checked
		/// against the property's real name, which is case-sensitive.
		/// </summary>
		private static PropertyInfo FindPropertyInfo(string propertyName, Type type, HashSet<string> allowedPropNames)
		{
			var properties = type.GetRuntimeProperties();
			foreach (var property in properties)
			{
				if (property.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase))
				{
					// The allow-list is only consulted once a matching property exists; an unknown
					// name returns null and gets the "no property" error instead.
					if (allowedPropNames != null && !allowedPropNames.Contains(property.Name))
					{
						throw new InvalidOperationException($"{property.Name} is not allowed in the filter.");
					}
					return property;
				}
			}
			return null;
		}
	}
}
