/*
 * Uses reflection to decide which types and properties belong to the DataProperty contracts. For
 * each type it caches a map from property name to PropertyInfo. It also builds once a map from
 * ClassDataProperty tag name to type over the exported types of the assembly that declares
 * ParamsRespBase. Both caches are static, so all instances share them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Utility
{
    public class ClassDataPropertyUtil
    {
        private static readonly ConcurrentDictionary<string, Dictionary<string, PropertyInfo>> _propertiesCollection =
            new ConcurrentDictionary<string, Dictionary<string, PropertyInfo>>();

        /// <summary>
        /// ExecutionAndPublication lets only one thread run the scan. Lazy also keeps any exception
        /// the scan throws, such as ToDictionary rejecting two types with the same tag name, and
        /// rethrows it on every later lookup.
        /// </summary>
        private static Lazy<Dictionary<string, Type>> _allClassDataPropertyTypes =
            new Lazy<Dictionary<string, Type>>(() => AllClassDataPropertyTypes, LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// This property rescans the assembly each time it is read, so lookups go through the Lazy
        /// field instead.
        /// </summary>
        private static Dictionary<string, Type> AllClassDataPropertyTypes =>
            Assembly.GetAssembly(typeof(ParamsRespBase)).GetExportedTypes()
                .Where(x => x.GetCustomAttribute<ClassDataPropertyAttribute>() != null)
                .ToDictionary(x => (x.GetCustomAttribute(typeof(ClassDataPropertyAttribute)) as ClassDataPropertyAttribute).Name, x => x);

        private static bool IsValidType(Type source)
        {
            if (source.IsValueType || source == typeof(string))
            {
                return true;
            }

            // The check recurses through every array level, so Guid[][] is valid, while List<T>
            // and other generic collections fail every check and are dropped.
            if (source.IsArray && source.HasElementType)
            {
                return IsValidType(source.GetElementType());
            }

            if (source.GetCustomAttribute<ClassDataPropertyAttribute>() != null)
            {
                return true;
            }

            return false;
        }

        private static Dictionary<string, PropertyInfo> TypeProperties(Type type)
        {
            // The cache is keyed by FullName. Two threads may both miss and build the map; TryAdd
            // keeps the first, and the other thread returns its own copy with the same entries.
            if (!_propertiesCollection.TryGetValue(type.FullName, out var properties))
            {
                var propertyBindingFlags = BindingFlags.Instance | BindingFlags.Public;
                // For DrarivelPluginData this yields Id, Name, Icon and Kinds. UnknownData lacks
                // DataProperty and the explicit UnknownInstance is not public, so both are left
                // out.
                properties = type.GetProperties(propertyBindingFlags)
                    .Where(propertyInfo => propertyInfo.CanRead && propertyInfo.CanWrite &&
                                           propertyInfo.GetCustomAttribute<DataPropertyAttribute>() != null &&
                                           IsValidType(propertyInfo.PropertyType))
                    .ToDictionary(x => x.Name, x => x);

                _propertiesCollection.TryAdd(type.FullName, properties);
            }

            return properties;
        }

        public IEnumerable<PropertyInfo> FindAllTypeProperties(Type type)
        {
            return TypeProperties(type).Values;
        }

        public bool FindTypeProperty(Type type, string name, out PropertyInfo propertyInfo)
        {
            // Names match case-sensitively on the C# property name, so "BuildingId" is found but
            // the JSON name "buildingId" is not.
            return TypeProperties(type).TryGetValue(name, out propertyInfo);
        }

        /// <summary>
        /// Looks a type up by its ClassDataProperty tag name, for example "DrarivelKindData" gives
        /// DrarivelKindData.
        /// </summary>
        public bool FindClassDataProperty(string name, out Type type)
        {
            return _allClassDataPropertyTypes.Value.TryGetValue(name, out type);
        }

        /// <summary>
        /// Takes any MemberInfo, so it answers for a property as well as for a type.
        /// </summary>
        public bool IsOfClassDataPropertyAttribute(MemberInfo type)
        {
            return type.GetCustomAttribute(typeof(ClassDataPropertyAttribute)) != null;
        }

        /// <summary>
        /// Throws on null. Jagged arrays are checked one level only, so DrarivelKindData[][] returns
        /// false.
        /// </summary>
        public bool IsArrayOfClassDataPropertyAttribute(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            return type.IsArray && type.GetElementType().GetCustomAttribute(typeof(ClassDataPropertyAttribute)) != null;
        }
    }
}
