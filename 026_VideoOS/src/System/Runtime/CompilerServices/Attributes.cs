using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Local definition of the compiler's nullability marker, so nullable metadata builds on .NET
    /// Framework 4.7.2, which does not ship it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
        AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        // This attribute is used to represent the nullability
        // of reference types in method signatures.

        public NullableAttribute(byte flag) { }
        /// <summary>
        /// One flag per type position for generic or array types; the single-byte overload applies
        /// one flag to all.
        /// </summary>
        public NullableAttribute(byte[] flags) { }
    }

    /// <summary>
    /// Specifies the default nullable flag for a method and its contained code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Default nullability for members inside the marked scope, so each member need not carry
        /// its own NullableAttribute.
        /// </summary>
        public NullableContextAttribute(byte flag) { }
    }
}

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Explicitly marks a type declaration as polyfilled to be included in the
    /// consuming assembly.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
        /// <summary>
        /// Marks these polyfills as internal to this assembly so they do not clash with copies in
        /// other assemblies.
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}
