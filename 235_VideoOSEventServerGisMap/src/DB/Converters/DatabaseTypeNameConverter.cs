using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Items;

namespace VideoOS.EventServer.GisMap.DB.Converters
{
    public static class DatabaseTypeNameConverter
    {
        private static Dictionary<string, Type> _nameAttributes;
        private static Dictionary<Type, string> _typeAttributes;

        /// <summary>
        /// Maps are built once, from the types in the assembly that defines Item. ToDictionary
        /// throws if two classes share a type name, which then fails type initialization.
        /// </summary>
        static DatabaseTypeNameConverter()
        {
            var pairs = from t in typeof(Item).Assembly.GetTypes()
                        let attributes = t.GetCustomAttributes(typeof(DatabaseTypeNameAttribute), true)
                        where attributes != null && attributes.Length > 0
                        select new { Type = t, Attribute = (attributes.Cast<DatabaseTypeNameAttribute>().ElementAt(0)) };
            _nameAttributes = pairs.ToDictionary(x => x.Attribute.TypeName, x => x.Type);
            _typeAttributes = pairs.ToDictionary(x => x.Type, x => x.Attribute.TypeName);
        }

        /// <summary>
        /// Converts a type name to a system type.
        /// </summary>
        /// <param name="typeName">Name of a type taken from <c>DatabaseTypeNameAttribute</c> on a business object.</param>
        /// <returns>The corresponding system type, or null if the type name is unknown.</returns>
        public static Type ConvertToType(string typeName)
        {
            if (typeName == null)
                throw new ArgumentNullException("typeName");

            Type type;
            if (_nameAttributes.TryGetValue(typeName, out type))
                return type;
            // Unknown names return null instead of throwing, so callers must handle a null type.
            return null; // This will allow old type names to be used
        }

        /// <summary>
        /// Converts a type to a type name.
        /// </summary>
        /// <param name="type">Type of the business object.</param>
        /// <returns>Technical name of the type taken from <c>DatabaseTypeNameAttribute</c> on the business object, or null if none.</returns>
        public static string ConvertToTypeName(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            string typeName;
            if (_typeAttributes.TryGetValue(type, out typeName))
                return typeName;
            return null; // This will allow old type names to be used
        }
    }
}
