namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Possible operators in the rules dataset.
    /// </summary>
    /// <remarks><para>Intended for internal use.</para></remarks>
    public sealed class RuleXmlOperators
    {
        // Non-instancieable
        private RuleXmlOperators()
        {
        }

        /// <summary>
        /// Intended for internal use.
        /// </summary>
        public const string And = "And";
    }
}
