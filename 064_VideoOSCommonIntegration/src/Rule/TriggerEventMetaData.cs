using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Used to store event metadata
    /// </summary>
    public sealed class EventMetaData
    {
        /// <summary>
        /// One name/value pair of event metadata. The value is always kept as a string and
        /// converted on demand by the GetValueAs methods.
        /// </summary>
        private string _name = null;
        private MetaTypeEnum _metaType = MetaTypeEnum.Data;
        private DataTypeEnum _dataType = DataTypeEnum.Unknown;
        private string _value = null;

        /// <summary>
        /// Creates a new EventMetaData
        /// </summary>
        /// <param name="name">
        /// The name of the metadata
        /// </param>
        /// <param name="metaType">
        /// The DisplayName of the metadata type
        /// </param>
        /// <param name="dataType">
        /// The DisplayName of the metadata data type
        /// </param>
        /// <param name="value">
        /// The value of the metadata
        /// </param>
        public EventMetaData(string name, string metaType, string dataType, string value)
        {
            _name = name;
            // Unrecognised or null type strings fall back to Data and String rather than failing;
            // see GetMetaTypeEnum and GetDataTypeEnum.
            _metaType = GetMetaTypeEnum(metaType);
            _dataType = GetDataTypeEnum(dataType);
            _value = value;
        }

        /// <summary>
        /// Creates a new EventMetaData
        /// </summary>
        /// <param name="name">
        /// The name of the metadata
        /// </param>
        /// <param name="metaType">
        /// The metadata type
        /// </param>
        /// <param name="dataType">
        /// The metadata data type
        /// </param>
        /// <param name="value">
        /// The value of the metadata
        /// </param>
        public EventMetaData(string name, MetaTypeEnum metaType, DataTypeEnum dataType, string value)
        {
            _name = name;
            _metaType = metaType;
            _dataType = dataType;
            _value = value;
        }

        /// <summary>
        /// Defines the available data types as an enum
        /// </summary>
        public enum DataTypeEnum
        {
            /// <summary>
            /// Undefined/unknown
            /// </summary>
            Unknown,
            /// <summary>
            /// A Boolean
            /// </summary>
            Bool,
            /// <summary>
            /// A signed integer
            /// </summary>
            Int,
            /// <summary>
            /// A 64bit floating point value
            /// </summary>
            Double,
            /// <summary>
            /// A character string
            /// </summary>
            String,
            /// <summary>
            /// A 128bit integer (Guid style)
            /// </summary>
            Guid
        }

        /// <summary>
        /// Defines the available data types as string values
        /// (for serialization purposes etc)
        /// </summary>
        public static class DataTypeString
        {
            /// <summary>
            /// "bool" string
            /// </summary>
            public const string Bool = "bool";
            /// <summary>
            /// "int" string
            /// </summary>
            public const string Int = "int";
            /// <summary>
            /// "double" string
            /// </summary>
            public const string Double = "double";
            /// <summary>
            /// "string" string
            /// </summary>
            public const string String = "string";
            /// <summary>
            /// "guid" string
            /// </summary>
            public const string Guid = "guid";
        }

        /// <summary>
        /// Defines the available metadata types as an enum
        /// </summary>
        public enum MetaTypeEnum
        {
            /// <summary>
            /// raw (no type given)
            /// </summary>
            Raw = 0,
            /// <summary>
            /// identifier
            /// </summary>
            Identifier = 1,
            /// <summary>
            /// data
            /// </summary>
            Data = 2
        }

        /// <summary>
        /// Defines the available metadata types as string values
        /// (for serialization purposes etc)
        /// </summary>
        public static class MetaTypeString
        {
            /// <summary>
            /// "identifier" string
            /// </summary>
            public const string Identifier = "identifier";
            /// <summary>
            /// "data" string
            /// </summary>
            public const string Data = "data";
        }

        /// <summary>
        /// The name of the metadata
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get { return _name; }
        }

        /// <summary>
        /// The type of the metadata
        /// </summary>
        public MetaTypeEnum MetaType
        {
            [DebuggerStepThrough]
            get { return _metaType; }
            [DebuggerStepThrough]
            set { _metaType = value; }
        }

        /// <summary>
        /// The data type of the metdata
        /// </summary>
        public DataTypeEnum DataType
        {
            [DebuggerStepThrough]
            get { return _dataType; }
            [DebuggerStepThrough]
            set { _dataType = value; }
        }

        /// <summary>
        /// The metadata value (as a string)
        /// </summary>
        public string Value
        {
            [DebuggerStepThrough]
            get { return _value; }
        }

        /// <summary>
        /// Gets the value as a bool (using bool.TrueString without any fancy tricks)
        /// </summary>
        /// <returns></returns>
        public bool GetValueAsBool()
        {
            // Only "true" in any case is true; null, "1", "yes" or any other text gives false
            // without throwing.
            return string.Equals(this._value, bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the value as a signed integer
        /// </summary>
        /// <returns></returns>
        public int GetValueAsInt()
        {
            // Invariant culture, so "1,000" fails. Null gives 0, while non-numeric text throws
            // FormatException and out-of-range values throw OverflowException.
            return Convert.ToInt32(this._value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value as a 64bit floating point value
        /// </summary>
        /// <returns></returns>
        public double GetValueAsDouble()
        {
            // Invariant culture means "." is the decimal separator, for example "2.5" gives 2.5.
            // Null gives 0.
            return Convert.ToDouble(this._value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value as string
        /// </summary>
        /// <returns></returns>
        public string GetValueAsString()
        {
            return this._value;
        }

        /// <summary>
        /// Gets the value as a 128bit unsigned integer
        /// </summary>
        /// <returns></returns>
        public Guid GetValueAsGuid()
        {
            // Throws ArgumentNullException on null and FormatException on text that is not a Guid.
            return new Guid(this._value);
        }

        /// <summary>
        /// Gets the string equivalent of the metadata type
        /// (from MetaTypeString)
        /// </summary>
        /// <param name="metaType"></param>
        /// <returns></returns>
        public static string GetMetaTypeString(MetaTypeEnum metaType)
        {
            switch (metaType)
            {
                case MetaTypeEnum.Identifier:
                    return MetaTypeString.Identifier;
                // Any undefined enum value, including 0, is written as "data".
                default:
                case MetaTypeEnum.Data:
                    return MetaTypeString.Data;
            }
        }

        /// <summary>
        /// Gets the enum equivalent of the metadata type
        /// (from MetaTypeString)
        /// </summary>
        /// <param name="metaType"></param>
        /// <returns></returns>
        public static MetaTypeEnum GetMetaTypeEnum(string metaType)
        {
            // Matching is case sensitive, so "Identifier" maps to Data.
            switch (metaType)
            {
                case MetaTypeString.Identifier:
                    return MetaTypeEnum.Identifier;
                default:
                case MetaTypeString.Data:
                    return MetaTypeEnum.Data;
            }
        }

        /// <summary>
        /// Gets the string equivalent of the data type
        /// (from DataTypeString)
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static string GetDataTypeString(DataTypeEnum dataType)
        {
            switch (dataType)
            {
                case DataTypeEnum.Bool:
                    return DataTypeString.Bool;
                case DataTypeEnum.Int:
                    return DataTypeString.Int;
                case DataTypeEnum.Double:
                    return DataTypeString.Double;
                case DataTypeEnum.String:
                    return DataTypeString.String;
                case DataTypeEnum.Guid:
                    return DataTypeString.Guid;
                // Unknown and undefined values are written as "string", so a round trip turns
                // Unknown into String.
                default:
                    return DataTypeString.String;
            }
        }

        /// <summary>
        /// Gets the enum equivalent of the data type
        /// (from DataTypeString)
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static DataTypeEnum GetDataTypeEnum(string dataType)
        {
            // Case sensitive; null or unknown text yields String, never Unknown.
            switch (dataType)
            {
                case DataTypeString.Bool:
                    return DataTypeEnum.Bool;
                case DataTypeString.Int:
                    return DataTypeEnum.Int;
                case DataTypeString.Double:
                    return DataTypeEnum.Double;
                case DataTypeString.String:
                    return DataTypeEnum.String;
                case DataTypeString.Guid:
                    return DataTypeEnum.Guid;
                default:
                    return DataTypeEnum.String;
            }
        }
    }

    /// <summary>
    /// Collection of EventMetaData objects.
    /// </summary>
    public sealed class EventMetaDataCollection : Dictionary<string, EventMetaData>
    {
        /// <summary>
        /// Creates a new EventMetaDataCollection
        /// </summary>
        public EventMetaDataCollection()
            : base()
        {
        }

        /// <summary>
        /// Creates a new copy of another EventMetaDataCollection
        /// </summary>
        /// <param name="source">The collection to copy</param>
        public EventMetaDataCollection(EventMetaDataCollection source)
            : base(source)
        {
        }

        /// <summary>
        /// Initializes the serializable EventMetaDataCollection
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public EventMetaDataCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Serializer method
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Sets the value of the metadata with the specified name as an EventMetaData instance
        /// </summary>
        /// <param name="name">The name/key of the metadata to add</param>
        /// <param name="metaType">The metadata type
        /// <list type="unordered">
        ///		<item><term>"identifier"</term><description>Metadata that holds identity info</description></item>
        ///		<item><term>"data"</term><description>Metadata that holds data</description></item>
        /// </list>
        /// </param>
        /// <param name="dataType">The data type of the value
        /// <list type="unordered">
        ///		<item><term>"int"</term><description>signed 32bit integer</description></item>
        ///		<item><term>"double"</term><description>64bit floating point</description></item>
        ///		<item><term>"string"</term><description>character string</description></item>
        ///		<item><term>"guid"</term><description>128bit unsigned integer</description></item>
        /// </list>
        /// </param>
        /// <param name="value">The value to set this metadata element to (as a string)</param>
        public void SetMetadata(string name, string metaType, string dataType, string value)
        {
            // The indexer assignment replaces any existing entry of the same name instead of
            // throwing as Add would.
            this[name] = new EventMetaData(name, metaType, dataType, value);
        }

        /// <summary>
        /// Sets the value of the metadata with the specified name as an EventMetaData instance
        /// </summary>
        /// <param name="name">The name/key of the metadata to add</param>
        /// <param name="metaType">The metadata type
        /// <list type="unordered">
        ///		<item><term>MetadataType.Identifier</term><description>Metadata that holds identity info</description></item>
        ///		<item><term>MetadataType.Data</term><description>Metadata that holds data</description></item>
        /// </list>
        /// </param>
        /// <param name="dataType">The data type of the value
        /// <list type="unordered">
        ///		<item><term>DataType.Int</term><description>signed 32bit integer</description></item>
        ///		<item><term>DataType.Double</term><description>64bit floating point</description></item>
        ///		<item><term>DataType.String</term><description>character string</description></item>
        ///		<item><term>DataType.Guid</term><description>128bit unsigned integer</description></item>
        /// </list>
        /// </param>
        /// <param name="value">The value to set this metadata element to</param>
        public void SetMetadata(string name, EventMetaData.MetaTypeEnum metaType, EventMetaData.DataTypeEnum dataType, string value)
        {
            this[name] = new EventMetaData(name, metaType, dataType, value);
        }

        /// <summary>
        /// Sets the value of the metadata with the specified name as a boolean
        /// </summary>
        /// <param name="name">The name/key of the metadata to add</param>
        /// <param name="value">The value of the metadata</param>
        /// <returns>The instance of the EventMetaData that was set</returns>
        public EventMetaData SetMetadataAsBool(string name, bool value)
        {
            // Writes "True" or "False", which GetValueAsBool reads back case-insensitively.
            this[name] = new EventMetaData(name, EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.Bool, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            return this[name];
        }

        /// <summary>
        /// Sets the value of the metadata with the specified name as a signed 32bit integer
        /// </summary>
        /// <param name="name">The name/key of the metadata to add</param>
        /// <param name="value">The value of the metadata</param>
        /// <returns>The instance of the EventMetaData that was set</returns>
        public EventMetaData SetMetadataAsInt(string name, int value)
        {
            this[name] = new EventMetaData(name, EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.Int, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            return this[name];
        }

        /// <summary>
        /// Sets the value of the metadata with the specified name as a 64bit floating (/double) point value
        /// </summary>
        /// <param name="name">The name/key of the metadata to add</param>
        /// <param name="value">The value of the metadata</param>
        /// <returns>The instance of the EventMetaData that was set</returns>
        public EventMetaData SetMetadataAsDouble(string name, double value)
        {
            // Invariant culture keeps "." as separator, so GetValueAsDouble reads it back on any
            // locale. The default format may drop precision on some doubles.
            this[name] = new EventMetaData(name, EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.Double, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            return this[name];
        }

        /// <summary>
        /// Sets the value of the metadata with the specified name as a character string
        /// </summary>
        /// <param name="name">The name/key of the metadata to add</param>
        /// <param name="value">The value of the metadata</param>
        /// <returns>The instance of the EventMetaData that was set</returns>
        public EventMetaData SetMetadataAsString(string name, string value)
        {
            this[name] = new EventMetaData(name, EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.String, value);
            return this[name];
        }

        /// <summary>
        /// Sets the value of the metadata with the specified name as a 128bit unsigned integer (Guid)
        /// </summary>
        /// <param name="name">The name/key of the metadata to add</param>
        /// <param name="value">The value of the metadata</param>
        /// <returns>The instance of the EventMetaData that was set</returns>
        public EventMetaData SetMetadataAsGuid(string name, Guid value)
        {
            return SetMetadataAsGuid(name, value, EventMetaData.MetaTypeEnum.Data);
        }

        /// <summary>
        /// Sets the value of the metadata with the specified name as a 128bit unsigned integer (Guid)
        /// </summary>
        /// <param name="name">The name/key of the metadata to add</param>
        /// <param name="value">The value of the metadata</param>
        /// <param name="metadataType">The type of metadata</param>
        /// <returns>The instance of the EventMetaData that was set</returns>
        public EventMetaData SetMetadataAsGuid(string name, Guid value, EventMetaData.MetaTypeEnum metadataType)
        {
            // Uses the default "D" format, for example 00000000-0000-0000-0000-000000000000, which
            // GetValueAsGuid parses.
            this[name] = new EventMetaData(name, metadataType, EventMetaData.DataTypeEnum.Guid, value.ToString());
            return this[name];
        }
    }
}
