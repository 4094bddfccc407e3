using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    /// <summary>
    /// For names in here:
    /// "property": "BORDERCOLOR",
    /// "translationId": "PropertyDisplayNameBorderColor",
    /// "valueType": "String",
    /// "valueTypeInfos":
    ///             [{
    ///                   "name": "MaxValue",
    ///                     "value": "32"
    ///                 }],
    /// </summary>
    internal static class ValueTypes
    {
        /// <summary>
        /// These are the strings that appear in a property's "valueType" field, as in the example
        /// above. They must match the service exactly.
        /// </summary>
        public const string StringType = "String";
        public const string IntType = "Int";
        public const string DateTimeType = "DateTime";

        public const string EnumType = "Enum";

        public const string TickType = "Tick";

        public const string SliderType = "Slider";

        public const string DoubleType = "Double";

        /// <summary>
        /// ValueType:Progress defines data types where it is useful to indicate progress updates in work
        /// This value type is converted to IntType and an additional UIHint :
        /// "uiHints": {"progress": "true"}, is added
        /// </summary>
        public const string ProgressType = "Progress";

        /// <summary>
        /// The suppressions only cover the casing rule for the AES and PKCS acronyms. The value
        /// stays as the service spells it.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "PKCS")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "AES")]
        public const string AES256PKCS7StringType = "AES256PKCS7String";

        public const string DateType = "Date";

        //Use DateTimeType for times also
        public const string TimeType = "Time";

        public const string LabelType = "Label";

        public const string SeparatorType = "Separator";

        /// <summary>
        /// Path and PathList values refer to items. PathItemType and PathAllowAllItemType in
        /// ValueTypeInfoNames control which items may be chosen.
        /// </summary>
        public const string Path = "Path";

        public const string PathList = "PathList";

        public const string Button = "Button";

        /// <summary>
        /// The type of each element is named in a valueTypeInfos entry with the name
        /// ArrayValueType.
        /// </summary>
        public const string Array = "Array";
    }

    /// <summary>
    /// Names used in the "valueTypeInfos" list. Each entry is a name and a string value, e.g. name
    /// "MaxValue" with value "32" as in the example above.
    /// </summary>
    internal static class ValueTypeInfoNames
    {
        public const string MaxValue = "MaxValue";
        public const string MinValue = "MinValue";
        public const string StepValue = "StepValue";
        public const string GreaterThan = "GreaterThan";
        public const string LessThan = "LessThan";
        public const string BoolValue = "BoolValue";
        /// <summary>
        /// Limits selection for Path and PathList values to the item type given in this entry's
        /// value.
        /// </summary>
        public const string PathItemType = "PathItemType";

        /// <summary>
        /// ValueTypeInfoName used to allow any item to be selected regardless of ItemType
        /// </summary>
        public const string PathAllowAllItemType = "PathAllowAllItemType";
        public const string ImageAsBase64 = "ImageAsBase64";
        public const string ArrayValueType = "ArrayValueType";
    }
}
