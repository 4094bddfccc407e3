namespace VideoOS.ConfigurationAPI
{
    /// <summary>
    /// Contains list with all available valuetypes.
    /// </summary>
    public static class ValueTypes
    {
        #region Public constants

        /// All basic valuetypes is stored as simple strings
        /// All complexe value types uses ValueTypeInfos for storing complex setup of values

        /// <summary>
        /// String value type
        /// </summary>
        public const string StringType = "String";

        /// <summary>
        /// Int value type
        /// </summary>
        public const string IntType = "Int";

        /// <summary>
        /// DateTime value type
        /// </summary>
        public const string DateTimeType = "DateTime";

        /// <summary>
        /// Enum value type
        /// </summary>
        public const string EnumType = "Enum";

        /// <summary>
        /// Tick value type
        /// </summary>
        public const string TickType = "Tick";

        /// <summary>
        /// Slider value type
        /// </summary>
        public const string SliderType = "Slider";

        /// <summary>
        /// Double value type
        /// </summary>
        public const string DoubleType = "Double";

        /// <summary>
        /// ProgressBar value type
        /// </summary>
        public const string ProgressType = "Progress";

        /// <summary>
        /// AES256 encryption method
        /// </summary>
        public const string AES256PKCS7StringType = "AES256PKCS7String";

        /// <summary>
        /// Dictionary of key/value pairs
        /// </summary>
        public const string Dictionary = "Dictionary";

        /// <summary>
        /// Date only type
        /// </summary>
        public const string DateType = "Date";

        /// <summary>
        /// Time only type
        /// </summary>
        public const string TimeType = "Time";

        /// <summary>
        /// Label type
        /// </summary>
        public const string LabelType = "Label";

        /// <summary>
        /// Separator type
        /// </summary>
        public const string SeparatorType = "Separator";

        /// <summary>
        /// A Path - is valid only for the File Path on the server running Management Server or Recording Server (UNC path to a file share is also supported)
        /// </summary>
        public const string Path = "Path";

        /// <summary>
        /// List of paths
        /// </summary>
        public const string PathList = "PathList";

        /// <summary>
        /// Button
        /// </summary>
        public const string Button = "Button";

        /// <summary>
        /// Array
        /// </summary>
        public const string Array = "Array";

        #endregion Public constants
    }
}
