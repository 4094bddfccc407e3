/*
 * Describes one parsed path step (its property name, collection and recursion markers, and type
 * filter) and reads matching values from an object by reflection. TryGetValue reads the named
 * public property. TryGetValues serves the "*" wildcard by collecting every simple-typed public
 * property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VideoOS.Platform.UI.Automation.Serialization
{
    internal class PropertyInfoDetails
    {
        public string Name { get; }

        public bool IsSimpleTypeWildcard => Name == "*";

        public bool IsCollection { get; }

        public bool IsRecursive { get; }

        public TypeFilterBase TypeFilter { get; }

        public PropertyInfoDetails(string name, bool isCollection, bool isRecursive, TypeFilterBase typeFilter)
        {
            Name = name;
            IsCollection = isCollection;
            IsRecursive = isRecursive;
            TypeFilter = typeFilter;
        }

        public bool TryGetValue(object obj, out object value)
        {
            value = null;
            if (obj == null)
            {
                return false;
            }

            try
            {
                // A missing property makes GetProperty return null and the call throw; that case,
                // and any exception from the getter, is caught and reported as false.
                value = obj.GetType().GetProperty(Name).GetValue(obj);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool TryGetValues(object obj, out List<ObjectValueInfo> values)
        {
            values = new List<ObjectValueInfo>();
            if (obj == null)
            {
                return false;
            }

            foreach (var propertyInfo in obj.GetType().GetProperties())
            {
                if (IsSimpleType(propertyInfo.PropertyType, out _))
                {
                    try
                    {
                        // Getters that throw are skipped without notice. The recorded type is the
                        // value's runtime type, or the declared type when the value is null.
                        var value = propertyInfo.GetValue(obj);
                        values.Add(new ObjectValueInfo(propertyInfo.Name, value, value?.GetType() ?? propertyInfo.PropertyType));
                    }
                    catch
                    {
                    }
                }
            }

            // Also false when the object has no simple properties at all.
            return values.Any();
        }

        internal static bool IsSimpleType(Type type, out TypeInfo simplePropertyTypeInfo)
        {
            simplePropertyTypeInfo = type.GetTypeInfo();
            // Simple means primitive (int, bool, double and so on), enum, string or decimal;
            // DateTime, Guid and nullable types do not count.
            return simplePropertyTypeInfo.IsPrimitive || simplePropertyTypeInfo.IsEnum || type == typeof(string) || type == typeof(decimal);
        }
    }
}
