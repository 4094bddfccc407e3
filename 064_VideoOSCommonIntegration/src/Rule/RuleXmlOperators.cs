namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Static class containing operators used in rule condition statements.
    /// </summary>
    public static class RuleXmlOperators
    {
        /// <summary>
        /// String constant for "And" operator.
        /// </summary>
        public const string And = "And";

        /// <summary>
        /// String constant for "Or" operator.
        /// </summary>
        public const string Or = "Or";

        /// <summary>
        /// String constant for "Equals" operator.
        /// </summary>
        public const string Equal = "Equals";

        /// <summary>
        /// String constant for left parenthesis "(".
        /// </summary>
        public const string ParenthesisLeft = "(";

        /// <summary>
        /// String constant for right parenthesis ")".
        /// </summary>
        public const string ParenthesisRight = ")";
    }
}
