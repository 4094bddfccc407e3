using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Reference assemblies should not define this attribute.
    /// The compiler will generate a definition in every compilation where it is referenced, and
    /// will privately include it to avoid reference induced name clashes.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        /// <summary>
        /// The compiler uses this marker on the attribute types that it embeds in the assembly.
        /// </summary>
        public EmbeddedAttribute() { }
    }
}
