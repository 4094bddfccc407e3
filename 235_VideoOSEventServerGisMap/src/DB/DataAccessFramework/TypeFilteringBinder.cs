/*
 * Serialization binder that throws on any serialized type outside an allowed list and otherwise
 * defers to a wrapped binder.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.GisMap.DB.DataAccessFramework
{
    internal sealed class TypeFilteringBinder : SerializationBinder
    {
        private SerializationBinder WrappedBinder { get; }
        private Type[] AllowedTypes { get; }

        public TypeFilteringBinder(SerializationBinder wrappedBinder, params Type[] allowedTypes)
        {
            WrappedBinder = wrappedBinder;
            AllowedTypes = allowedTypes;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // A type passes only when its assembly full name and type full name both match one
            // entry exactly, using case-sensitive ordinal comparison.
            if (null == Array.Find(AllowedTypes, t => t.Assembly.FullName.Equals(assemblyName, StringComparison.Ordinal) && t.FullName.Equals(typeName, StringComparison.Ordinal)))
                throw new SerializationException("Disallowed type deserialization attempt!");
            
            // With no wrapped binder this returns null, which leaves the formatter to resolve the
            // type itself.
            return WrappedBinder?.BindToType(assemblyName, typeName);
        }
    }
}
