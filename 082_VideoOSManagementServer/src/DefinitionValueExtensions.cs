using System;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A driver definition's typed values (minimum, maximum, resolution), written in the invariant culture as the
    /// settings store them.
    /// </summary>
    internal static class DefinitionValueExtensions
    {
        internal static int DecodeTypedInt32(this string value)
        {
            return Convert.ToInt32(DefinitionUtility.DecodeTypedValue(datatype.@int, value));
        }

        internal static double DecodeTypedDouble(this string value)
        {
            return Convert.ToDouble(DefinitionUtility.DecodeTypedValue(datatype.@double, value));
        }
    }
}
