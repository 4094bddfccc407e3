/*
 * Turns a rule parameter definition into a ConfigurationApi Property. GetPropertyType picks the
 * type name, and GetValueTypeInfos, IsItemReference and GetProperty build on that name to describe
 * the allowed values and whether the value refers to other items. IsCorrectPosition separately
 * decides whether an action position applies to the start or the stop of a rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules
{
	internal static class ConfigurationItemActionHelper
	{
		/// <summary>
		/// These properties are expression-bodied, so each read builds a new collection; a change
		/// made to a returned instance is not seen by later reads.
		/// </summary>
		public static Dictionary<Type, string> SimpleTypesMap => new Dictionary<Type, string>
		{
			{typeof(int), "Int"},
			{typeof(double), "Double"},
			{typeof(DateTime), "DateTime"},
			{typeof(string), "String"}
		};

		public static HashSet<string> PathTypes => new HashSet<string>
		{
			"Path",
			"PathList"
		};

		public static HashSet<string> RangedValueTypes => new HashSet<string>
		{
			"Int",
			"Double",
			"DateTime"
		};

		/// <summary>
		/// The checks run in order and the first match wins: enum values, then a min/max range,
		/// then allowed path item types, then allowed key/value pairs, else null. For example, an
		/// Int parameter with MinValue 0 and MaxValue 10 gets the range built from "0" and "10";
		/// with only MinValue set, it falls through to the later checks.
		/// </summary>
		public static ValueTypeInfo[] GetValueTypeInfos(RuleParameterDefinition parameter)
		{
			parameter.NullCheck(nameof(parameter));
			if (parameter.ValueType.IsEnum)
			{
				return GeneralPropertyDefinitions.GetEnumValuesFromType(parameter.ValueType);
			}
			var parameterPropertyType = GetPropertyType(parameter);
			if (RangedValueTypes.Contains(parameterPropertyType)
				&& parameter.MaxValue != null && parameter.MinValue != null)
			{
				return PropertyTypesHelper.GetMinMaxRange(parameter.MinValue.ToString(), parameter.MaxValue.ToString());
			}
			if (PathTypes.Contains(parameterPropertyType)
				&& parameter.AllowedItemTypes != null
				&& parameter.AllowedItemTypes.Any())
			{
				return parameter.AllowedItemTypes.Select(s => new ValueTypeInfo{Name = "PathItemType", Value = s}).ToArray();
			}
			if (parameter.AllowedKeyValuePairs != null && parameter.AllowedKeyValuePairs.Any())
			{
				return parameter.AllowedKeyValuePairs.Select(s => new ValueTypeInfo { Name = s.Value, Value = s.Key }).ToArray();
			} 
			return null;
		}

		public static Property GetProperty(RuleParameterDefinition parameter, string propertyName, string propertyValue)
		{
			parameter.NullCheck(nameof(parameter));
			return new Property
			      	{
						Key = propertyName,
						Value = propertyValue,
						ValueType = GetPropertyType(parameter),
						ValueTypeInfos = GetValueTypeInfos(parameter),
						ItemReference = IsItemReference(parameter),
						IsSettable = true,
						DisplayName = propertyName,
						ServerValidation = false,
						TranslationId = string.Empty,
						UIImportance = UIImportance.Summary,
						SortKey = 100
					};
		}

		public static bool IsItemReference(RuleParameterDefinition definition)
		{
			var propertyType = GetPropertyType(definition);
			return PathTypes.Contains(propertyType);
		}

		/// <summary>
		/// A non-empty SpecialPropertyType overrides the CLR type mapping; a null definition or an
		/// unmapped ValueType such as long yields "String".
		/// </summary>
		public static string GetPropertyType(RuleParameterDefinition definition)
		{
			if (definition != null && !String.IsNullOrEmpty(definition.SpecialPropertyType))
			{
				return definition.SpecialPropertyType;
			}
			if (definition != null && SimpleTypesMap.TryGetValue(definition.ValueType, out var propertyName))
			{
				return propertyName;
			}
			return "String";
		}

		/// <summary>
		/// Both matches either phase; Start matches only when isStart is true, and Stop only when
		/// it is false.
		/// </summary>
		public static bool IsCorrectPosition(bool isStart, ActionPosition position)
		{
			return position == ActionPosition.Both 
				|| (isStart && position == ActionPosition.Start)
				|| (!isStart && position == ActionPosition.Stop);
		}
	}
}
