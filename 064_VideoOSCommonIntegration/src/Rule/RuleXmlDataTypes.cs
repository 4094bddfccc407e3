namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Static class containing string constants representing XML datatypes.
    /// </summary>
    public static class RuleXmlDataTypes
    {
        /// <summary>
        /// Boolean datatype.
        /// </summary>
        public const string Boolean = "Boolean";

        /// <summary>
        /// Integer datatype.
        /// </summary>
        public const string Integer = "Integer";

        /// <summary>
        /// Double datatype.
        /// </summary>
        public const string Double = "Double";

        /// <summary>
        /// Null datatype.
        /// </summary>
        public const string Null = "Null";

        /// <summary>
        /// String datatype.
        /// </summary>
        public const string String = "String";

        /// <summary>
        /// Object datatype.
        /// </summary>
        public const string Object = "Object";

        /// <summary>
        /// Integer array datatype.
        /// </summary>
        public const string IntegerArray = "IntegerArray";

        /// <summary>
        /// String array datatype.
        /// </summary>
        public const string StringArray = "StringArray";

        /// <summary>
        /// Boolean value for true
        /// </summary>
        public const string True = "True";

        /// <summary>
        /// Boolean value for false
        /// </summary>
        public const string False = "False";
    }
}
