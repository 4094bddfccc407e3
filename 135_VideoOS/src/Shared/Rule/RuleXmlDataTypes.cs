using System;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Possible datatypes in the rules dataset.
    /// </summary>
    /// <remarks><para>Intended for internal use.</para></remarks>
    public sealed class RuleXmlDataTypes
    {
        // Non-instancieable
        private RuleXmlDataTypes()
        {
        }

        /// <summary>
        /// Intended for internal use.
        /// </summary>
        public const string String = "String";
        /// <summary>
        /// Intended for internal use.
        /// </summary>
        public const string StringArray = "StringArray";
    }
}
