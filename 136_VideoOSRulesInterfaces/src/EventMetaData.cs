using System;
using System.Diagnostics;
using System.Globalization;
using System.Security;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Additional information about a single event. Part of <see cref="TriggerEvent"/> and <see cref="TriggerEventBase"/>
    /// Can also be <see cref="ManualCommandDefinition">attached to a manual command</see>.
    /// </summary>
    public sealed class EventMetaData
    {
        private string _name;
        private MetaTypeEnum _metaType;
        private DataTypeEnum _dataType;
        private String _value;

        /// <summary>
        /// EventMetaData is a datastructure for holding meta data for events in the rule system. Meta data is additional profile/value pairs
        /// that are used to pass information about e.g. manual triggers or data that can be used in the advanced rules GUI.
        /// </summary>
        /// <param name="name">The name of the metadata profile</param>
        /// <param name="metaType">What type of meta data is this? Can be either Identifier or Data. Identifier is data like cameraId etc. 
        /// which is can be used in searches to only return events with certain identifiers.</param>
        /// <param name="dataType">What form is the data in.</param>
        /// <param name="value">The value of the meta-data.</param>
        public EventMetaData(string name, string metaType, string dataType, string value)
        {
            _name = name;
            // Unknown meta type strings, including null, fall back to Data, and unknown data type
            // strings fall back to String, so construction never fails on bad text.
            _metaType = GetMetaTypeEnum(metaType);
            _dataType = GetDataTypeEnum(dataType);
            _value = value;
        }

        /// <summary>
        /// EventMetaData is a datastructure for holding meta data for events in the centralized rule system. Meta data is additional profile/value pairs
        /// that are used to pass information about e.g. manual triggers or data that can be used in the advanced rules GUI.
        /// </summary>
        /// <param name="name">The name of the metadata profile</param>
        /// <param name="metaType">What type of meta data is this? Can be either Identifier or Data. Identifier is data like cameraId etc. 
        /// which is can be used in searches to only return events with certain identifiers.</param>
        /// <param name="dataType">What form is the data in.</param>
        /// <param name="value">The value of the meta-data.</param>
        public EventMetaData(string name, MetaTypeEnum metaType, DataTypeEnum dataType, string value)
        {
            _name = name;
            _metaType = metaType;
            _dataType = dataType;
            _value = value;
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
        /// Type of metadata
        /// </summary>
        public MetaTypeEnum MetaType
        {
            [DebuggerStepThrough]
            get { return _metaType; }
            [DebuggerStepThrough]
            set { _metaType = value; }
        }
        /// <summary>
        /// The type of the data stored in the value.
        /// </summary>
        public DataTypeEnum DataType
        {
            [DebuggerStepThrough]
            get { return _dataType; }
            [DebuggerStepThrough]
            set { _dataType = value; }
        }
        /// <summary>
        /// The value of the metadata. Note that this value should be cast using 
        /// the correct GetValueAs method. This would ensure that the value is in the right format.
        /// </summary>
        public string Value
        {
            [DebuggerStepThrough]
            get { return _value; }
        }
        /// <summary>
        /// Gets the value as a bool object. Note that this method does
        /// not test if the value is actually a value that can be figured into a bool (first me be 'True' or 'False').
        /// You should call <see cref="DataType"/> first, to test if it is a bool.
        /// </summary>
        /// <returns>The meta-data content value as Bool.</returns>
        public bool GetValueAsBool()
        {
            // Only a case-insensitive "True" yields true; any other text, null or empty gives
            // false and never throws.
            return string.Equals(_value, Boolean.TrueString, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Gets the value as an int object. Note that this method does
        /// not test if the value is actually a value that can be figured into an int value.
        /// You should do that yourself.
        /// </summary>
        /// <returns>The meta-data content value as Int as long as the value is an int type.</returns>
        public int GetValueAsInt()
        {
            // Throws FormatException or OverflowException on text that is not an invariant-culture
            // integer; a null value gives 0.
            return Convert.ToInt32(_value, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Gets the value as a double object. Note that this method does
        /// not test if the value is actually a value that can be figured into a Double.
        /// You should do that yourself.
        /// </summary>
        /// <returns>The meta-data content value as Double as long as the value is an int type.</returns>
        public double GetValueAsDouble()
        {
            // Uses the invariant culture, so "1.5" parses and "1,5" does not; a null value gives
            // 0.
            return Convert.ToDouble(_value, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Gets the value as a string. This would be the same as calling <see cref="Value"/> since
        /// the base value is always a string.
        /// </summary>
        /// <returns>The meta-data content value as string if the value is an string type.</returns>
        public string GetValueAsString()
        {
            return _value;
        }
        /// <summary>
        /// Gets the value as a guid. Note that this method does
        /// not test if the value is actually a value that can be figured into a Guid.
        /// </summary>
        /// <returns>The meta-data content value as Guid as long as the value is an int type.</returns>
        public Guid GetValueAsGuid()
        {
            // Throws on null or on text not in a Guid format.
            return new Guid(_value);
        }

        /// <summary>
        /// Every value other than Identifier maps to "data".
        /// </summary>
        public static string GetMetaTypeString(MetaTypeEnum metaType)
        {
            switch (metaType)
            {
                case MetaTypeEnum.Identifier:
                    return MetaTypeString.Identifier;
                default:
                    return MetaTypeString.Data;
            }
        }

        /// <summary>
        /// Matching is case sensitive: only the exact text "identifier" maps to Identifier,
        /// everything else to Data.
        /// </summary>
        public static EventMetaData.MetaTypeEnum GetMetaTypeEnum(string metaType)
        {
            switch (metaType)
            {
                case MetaTypeString.Identifier:
                    return MetaTypeEnum.Identifier;
                default:
                    return MetaTypeEnum.Data;
            }
        }

        /// <summary>
        /// Unknown and any unlisted value are written as "string", so Unknown does not survive a
        /// round trip through text.
        /// </summary>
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
                default:
                    return DataTypeString.String;
            }
        }
        /// <summary>
        /// Case sensitive; unrecognised or null text maps to String, never to Unknown.
        /// </summary>
        public static EventMetaData.DataTypeEnum GetDataTypeEnum(string dataType)
        {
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
        /// <summary>
        /// This contains possible values for the DataType in the meta-data object
        /// </summary>
        public enum DataTypeEnum
        {
            /// <summary>
            /// Date Type is Unknown - not captured by any of the other datatypes.
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// DataType is boolean
            /// </summary>
            Bool = 1,
            /// <summary>
            /// DataType is Int
            /// </summary>
            Int = 2,
            /// <summary>
            /// DataType is Double
            /// </summary>
            Double = 3,
            /// <summary>
            /// DataType is String
            /// </summary>
            String = 4,
            /// <summary>
            /// DataType is Guid
            /// </summary>
            Guid = 5
        }
        /// <summary>
        /// These strings are the text form read and written by the conversion helpers above;
        /// changing them changes what stored metadata parses to.
        /// </summary>
        public static class DataTypeString
        {
            public const string Bool = "bool";
            public const string Int = "int";
            public const string Double = "double";
            public const string String = "string";
            public const string Guid = "guid";
        }
        /// <summary>
        /// This contains possible values for the MetaType in the meta-data object
        /// </summary>
        public enum MetaTypeEnum
        {
            /// <summary>
            /// The meta data is used to identify the event.
            /// </summary>
            Identifier = 1,
            /// <summary>
            /// The meta data contains (attached) data belonging to the event.
            /// </summary>
            Data = 2,
            /// <summary>
            /// The meta data names a secondary source of the event (the recorder's rule actions
            /// make it a secondary source identifier); written as data.
            /// </summary>
            SecondarySourceId = 3,
            /// <summary>
            /// The meta data names the web server connection that raised the event; written as data.
            /// </summary>
            WebserverConnectionId = 4
        }
        /// <summary>
        /// Only these two strings are recognised by GetMetaTypeEnum.
        /// </summary>
        public static class MetaTypeString
        {
            public const string Identifier = "identifier";
            public const string Data = "data";
        }
    }
}
