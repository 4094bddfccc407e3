namespace VideoOS.ConfigurationAPI
{
    /// <summary>
    /// Contains list with all available value type info names.
    /// </summary>
    public static class ValueTypeInfoNames
    {
        /// <summary>
        /// MaxValue (Int type)
        /// </summary>
        public const string MaxValue = "MaxValue";

        /// <summary>
        /// MinValue (Int type)
        /// </summary>
        public const string MinValue = "MinValue";

        /// <summary>
        /// StepValue (Int type)
        /// </summary>
        public const string StepValue = "StepValue";

        /// <summary>
        /// GreaterThan (DateTime type) (and should be seen as Aftertime)
        /// </summary>
        public const string GreaterThan = "GreaterThan";

        /// <summary>
        /// LessThan (DateTime type) (and should be seen as Beforetime)
        /// </summary>
        public const string LessThan = "LessThan";

        /// <summary>
        /// BoolValue (Int type) (0 or 1)
        /// </summary>
        public const string BoolValue = "BoolValue";

        /// <summary>
        /// Only for Path/PathList (Default - hints of wanted types, accepted types etc, default is File)
        /// </summary>
        public const string PathItemType = "PathItemType";

        /// <summary>
        /// Only for Path/PathList (if true, drag/drop is enabled and no valid path validation is used)
        /// </summary>
        public const string PathAllowAllItemType = "PathAllowAllItemType";

        /// <summary>
        /// Only for button, icon as base64
        /// </summary>
        public const string ImageAsBase64 = "ImageAsBase64";

        /// <summary>
        /// If ArrayValueType is used then it contains the first ValueTypeInfo with the actual valuetype here.
        /// </summary>
        public const string ArrayValueType = "ArrayValueType";
    }
}
