using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;

namespace VideoOS.GisMapSharedData.Utilities
{
    /// <summary>
    /// Helper class to copy property value from source to target
    /// </summary>
    public static class CopyPropertyHelper
    {
        private const string PROPERTY_SEARCH_TYPE_INHERITED = "Inherited";
        private const string PROPERTY_SEARCH_TYPE_DECLARED_ONLY = "DeclaredOnly";
        
        private static ConcurrentDictionary<string, PropertyMap[]> _mapping = new ConcurrentDictionary<string, PropertyMap[]>();

        private class PropertyMap
        {
            public PropertyInfo SourceProperty { get; set; }

            public PropertyInfo TargetProperty { get; set; }
        }

        /// <summary>
        /// Only properties of exactly the same type qualify. That means value types, string, and
        /// arrays (even nested) of those. Any other reference type is skipped, so nested objects
        /// are never copied.
        /// </summary>
        private static bool IsValidAndSameType(Type source, Type target)
        {
            if (source == target)
            {
                if (source.IsValueType || (target == typeof(string)))
                    return true;
                else if (source.IsArray && target.IsArray && source.HasElementType && target.HasElementType)
                {
                    return IsValidAndSameType(source.GetElementType(), target.GetElementType());
                }
                else
                {
                    return false;
                }
            }
            else 
            {
                return false;
            }
        }

        /// <summary>
        /// Pairs a source and target property by exact name only when the source can be read and
        /// the target can be written. A property without a match is silently left out.
        /// </summary>
        private static IList<PropertyMap> GetMatchingProperties(Type sourceType, Type targetType, bool declaredOnly)
        {
            // Gets the properties of both source and target and 
            // creates a new list with just the properties where
            // the properties match by name
            var flags = BindingFlags.Public | BindingFlags.Instance;
            // DeclaredOnly drops inherited properties, so only members declared on the type itself
            // are paired.
            if (declaredOnly)
                flags |= BindingFlags.DeclaredOnly;
            PropertyInfo[] sourceProperties = sourceType.GetProperties(flags);
            PropertyInfo[] targetProperties = targetType.GetProperties(flags);

            return (from source in sourceProperties
                    from target in targetProperties
                    where source.Name == target.Name && source.CanRead && target.CanWrite
                        && IsValidAndSameType(source.PropertyType, target.PropertyType)
                    select new PropertyMap
                    {
                        SourceProperty = source,
                        TargetProperty = target
                    }).ToList();
        }

        /// <summary>
        /// This builds the cache key, for example "Copy_DeclaredOnly_A.Src_B.Dst". Direction and
        /// the declaredOnly flag each produce a separate entry.
        /// </summary>
        private static string GetClassName(Type sourceType, Type targetType, bool declaredOnly)
        {
            StringBuilder className = new StringBuilder("Copy_");
            if (declaredOnly)
                className.Append("DeclaredOnly_");
            className.Append(sourceType.FullName);
            className.Append("_");
            className.Append(targetType.FullName);

            return className.ToString();
        }

        /// <summary>
        /// Create the mapping info between source and target types
        /// </summary>
        public static void AddPropertyMap<Type1, Type2>()
        {
            IList<PropertyMap> properties;
            string className = GetClassName(typeof(Type1), typeof(Type2), false);

            // Two threads may both compute the list. TryAdd keeps whichever arrives first, and the
            // two lists are equivalent.
            if (!_mapping.ContainsKey(className))
            {
                properties = GetMatchingProperties(typeof(Type1), typeof(Type2), false);

                _mapping.TryAdd(className, properties.ToArray());
            }

            className = GetClassName(typeof(Type1), typeof(Type2), true);

            if (!_mapping.ContainsKey(className))
            {
                properties = GetMatchingProperties(typeof(Type1), typeof(Type2), true);

                _mapping.TryAdd(className, properties.ToArray());
            }

            className = GetClassName(typeof(Type2), typeof(Type1), false);

            if (!_mapping.ContainsKey(className))
            {
                properties = GetMatchingProperties(typeof(Type2), typeof(Type1), false);

                _mapping.TryAdd(className, properties.ToArray());
            }

            className = GetClassName(typeof(Type2), typeof(Type1), true);

            if (!_mapping.ContainsKey(className))
            {
                properties = GetMatchingProperties(typeof(Type2), typeof(Type1), true);

                _mapping.TryAdd(className, properties.ToArray());
            }
        }

        /// <summary>
        /// Copy matching property from source to target, inherited properties included
        /// </summary>
        public static void CopyMatchingProperties<Type1, Type2>(Type1 source, Type2 target)
        {
            CopyMatchingProperties<Type1, Type2>((object)source, (object)target, false);
        }

        /// <summary>
        /// Copy matching property from source to target, the types taken from the arguments
        /// </summary>
        public static void CopyMatchingProperties<Type1, Type2>(Type1 source, Type2 target, bool declaredOnly)
        {
            CopyMatchingProperties<Type1, Type2>((object)source, (object)target, declaredOnly);
        }

        /// <summary>
        /// Copy matching property from source to target
        /// </summary>
        /// <param name="declaredOnly">whether only copy declared only property which is true or copy property from inherited class which is false</param>
        public static void CopyMatchingProperties<Type1, Type2>(object source, object target, bool declaredOnly)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (target == null)
                throw new ArgumentNullException("target");
            // This check also accepts a subclass instance, since the lookup only needs Type1's
            // properties.
            if (!(source is Type1))
                throw new InvalidOperationException("source is not same or inherited type of Type1");
            if (!(target is Type2))
                throw new InvalidOperationException("target is not same or inherited type of Type2");

            string className = GetClassName(typeof(Type1), typeof(Type2), declaredOnly);

            PropertyMap[] properties;

            if (_mapping.TryGetValue(className, out properties))
            {
                PropertyMap property;

                // Iterate the matching properties and set 
                // the value in source to the destination object
                for (int i = 0; i < properties.Length; i++)
                {
                    property = properties[i];
                    // Get the value of the property from 
                    // the source and set it to the destination
                    var value = property.SourceProperty.GetValue(source, null);
                    // The value is assigned as is. An array property therefore ends up as the same
                    // instance on both objects.
                    property.TargetProperty.SetValue(target, value, null);
                }
            }
            else
                throw new InvalidOperationException("Unable to find a mapping for the source and target types, use AddPropertyMap<source, target>() first");
        }
    }
}
