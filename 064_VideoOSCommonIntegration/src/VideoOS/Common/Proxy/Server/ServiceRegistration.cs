/*
 * Declares the data contracts exchanged with the server: a per-device warning, a service
 * registration record with its endpoints, and wire forms of view group and custom setting data
 * that carry their XML as plain strings. ConvertInternalProxyClasses maps those wire forms to and
 * from the public types, which hold the XML as XmlDocument objects. It parses the XML on the way
 * in and serializes it with OuterXml on the way out. Every converter returns null for null input,
 * and the wrapper converters call the data converters, so a whole ViewGroup or CustomSetting
 * converts in one call.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Common.Proxy.Server
{
    /// <summary>
    /// Wire contract for one device-level warning. With no Name set on DataMember, the property
    /// names are the serialized element names, so renaming a property changes the message format.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class WarningDevice
    {
        [DataMember]
        public Guid DeviceId { get; set; }
        [DataMember]
        public int ErrorCode { get; set; }
        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// The debugger shows the registration by its name property. The lowercase property names are
    /// the serialized element names within this contract namespace. ServiceEndpoint uses the same
    /// namespace, so entries of the endpoints array sit in it too.
    /// </summary>
    [DebuggerDisplay("ServiceInfo: {name}")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceInfo
    {
        [DataMember]
        public System.Guid type { get; set; }

        [DataMember]
        public System.Guid instance { get; set; }

        [DataMember]
        public string[] uri { get; set; }

        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string description { get; set; }

        [DataMember]
        public bool trusted { get; set; }

        [DataMember]
        public bool enabled { get; set; }

        [DataMember]
        public ServiceEndpoint[] endpoints { get; set; }

        [DataMember]
        public string endpointdefinition { get; set; }
    }

    /// <summary>
    /// One endpoint entry of a ServiceInfo; every field is a string, so the uri and authentication
    /// values are not parsed or checked here.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceEndpoint
    {
        [DataMember]
        public string uri { get; set; }

        [DataMember]
        public string authentication { get; set; }

        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string description { get; set; }
    }
}
namespace VideoOS.Common.Proxy.Server
{
    /// <summary>
    /// Wire form of view group data. The XML travels as a string, and ConvertToViewGroupData turns
    /// it into an XmlDocument, so malformed text here only fails when it is converted.
    /// </summary>
    [DataContract]
    public class ViewGroupInternalData
    {
        /// <summary>
        /// Version of the Set...Data call - used for versioned sets
        /// On get set to non zero to get last set and use in set as expected version
        /// Ignored in search and currently also in get where an explicit version can be requested
        /// </summary>
        [DataMember]
        public int DataVersion { get; set; }

        /// <summary>
        /// CustomView export file version - only current version 1 (one) is supported.
        ///</summary>
        [DataMember]
        public int XmlVersion { get; set; }

        /// <summary>
        /// The XML Data is defined by the Custom View export (XML) format
        /// </summary>
        [DataMember]
        public string ViewGroupDataXml { get; set; }
    }
    /// <summary>
    /// Pairs the info with the string-based data; ConvertToViewGroup and ConvertToViewGroupInternal
    /// map it to and from ViewGroup.
    /// </summary>
    [DataContract]
    public class ViewGroupInternal
    {
        [DataMember]
        public ViewGroupInfo ViewGroupInfo { get; set; }
        [DataMember]
        public ViewGroupInternalData ViewGroupData { get; set; }
    }
    /// <summary>
    /// Like ViewGroupInternalData but with no XML format version, so conversion carries only
    /// DataVersion and the XML string.
    /// </summary>
    [DataContract]
    public class CustomSettingInternalData
    {
        /// <summary>
        /// Version of the Set...Data call - used for versioned sets
        /// On get set to non zero to get last set and use in set as expected version
        /// Ignored in search and currently also in get where an explicit version can be requested
        /// </summary>
        [DataMember]
        public int DataVersion { get; set; }
        
        /// <summary>
        /// The Xml should specify an "id" attribute in the top element, which will determine the executable which loads the custom data
        /// </summary>
        [DataMember]
        public string CustomSettingDataXml { get; set; }
    }
    /// <summary>
    /// Pairs the info with the string-based custom setting data; ConvertToCustomSetting and
    /// ConvertToCustomSettingInternal map it to and from CustomSetting.
    /// </summary>
    [DataContract]
    public class CustomSettingInternal
    {
        [DataMember]
        public CustomSettingInfo CustomSettingInfo { get; set; }
        [DataMember]
        public CustomSettingInternalData CustomSettingData { get; set; }
    }

    /// <summary>
    /// Stateless converters between wire and public forms. XML text can come back with different
    /// formatting after a round trip, since it is parsed into an XmlDocument and written out again
    /// with OuterXml.
    /// </summary>
    public static class ConvertInternalProxyClasses
    {
        #region ViewGroupInternal -> public version
        
        /// <summary>
        /// Convert from internal proxy class to public class
        /// </summary>
        /// <param name="viewGroupInternal">Internal version</param>
        /// <returns>Public version</returns>
        public static ViewGroup ConvertToViewGroup(ViewGroupInternal viewGroupInternal)
        {
            // A null wrapper yields null, not an empty ViewGroup, so callers must null-check the
            // result.
            if (viewGroupInternal == null)
                return null;

            // ViewGroupInfo is assigned as is; only the data part needs converting, and a null
            // data part stays null through ConvertToViewGroupData.
            return new ViewGroup()
            {
                ViewGroupInfo = viewGroupInternal.ViewGroupInfo,
                ViewGroupData = ConvertToViewGroupData(viewGroupInternal.ViewGroupData)
            };
        }

        /// <summary>
        /// Convert from internal proxy class to public class
        /// </summary>
        /// <param name="viewGroupInternalData">Internal version</param>
        /// <returns>Public version</returns>
        public static ViewGroupData ConvertToViewGroupData(ViewGroupInternalData viewGroupInternalData)
        {
            if (viewGroupInternalData == null)
                return null;

            ViewGroupData returnViewGroupData = new ViewGroupData();

            // Both version numbers are copied unchanged with no range check, so a DataVersion of 0
            // stays 0.
            returnViewGroupData.DataVersion = viewGroupInternalData.DataVersion;
            returnViewGroupData.XmlVersion = viewGroupInternalData.XmlVersion;

            // Null or empty XML leaves ViewGroupDataXml unset by this method. An empty string
            // therefore yields no document, which also keeps it away from LoadXml, because LoadXml
            // rejects text with no root element.
            if (!string.IsNullOrEmpty(viewGroupInternalData.ViewGroupDataXml))
            {
                System.Xml.XmlDocument xxd = new System.Xml.XmlDocument();
                // LoadXml throws XmlException on malformed text, and the exception reaches the
                // caller. For example "<a>" with no closing tag fails here instead of producing
                // partial data.
                xxd.LoadXml(viewGroupInternalData.ViewGroupDataXml);
                returnViewGroupData.ViewGroupDataXml = xxd;
            }

            return returnViewGroupData;
        }


        /// <summary>
        /// Convert from public class to internal proxy class
        /// </summary>
        /// <param name="viewGroup">Public version</param>
        /// <returns>Internal version</returns>
        public static ViewGroupInternal ConvertToViewGroupInternal(ViewGroup viewGroup)
        {
            // Mirror of ConvertToViewGroup: null in gives null out, the info passes through, and
            // the data part is converted to its string form.
            if (viewGroup == null)
                return null;

            return new ViewGroupInternal()
            {
                ViewGroupInfo = viewGroup.ViewGroupInfo,
                ViewGroupData = ConvertToViewGroupInternalData(viewGroup.ViewGroupData)
            };
        }

        /// <summary>
        /// Convert from public class to internal proxy class
        /// </summary>
        /// <param name="viewGroupData">Public version</param>
        /// <returns>Internal version</returns>
        public static ViewGroupInternalData ConvertToViewGroupInternalData(ViewGroupData viewGroupData)
        {
            if (viewGroupData == null)
                return null;

            ViewGroupInternalData returnViewGroupInternalData = new ViewGroupInternalData();
            returnViewGroupInternalData.DataVersion = viewGroupData.DataVersion;
            returnViewGroupInternalData.XmlVersion = viewGroupData.XmlVersion;

            // A null document leaves ViewGroupDataXml at null, the default for a new
            // ViewGroupInternalData, so the wire form carries no XML.
            if (viewGroupData.ViewGroupDataXml != null)
            {
                // OuterXml writes the whole document, including any XML declaration, back into one
                // string.
                returnViewGroupInternalData.ViewGroupDataXml = viewGroupData.ViewGroupDataXml.OuterXml;
            }

            return returnViewGroupInternalData;
        }
        #endregion
        #region CustomSettingInternal -> public version
        
        /// <summary>
        /// Convert from internal proxy class to public class
        /// </summary>
        /// <param name="customSettingInternal">Internal version</param>
        /// <returns>Public version</returns>
        public static CustomSetting ConvertToCustomSetting(CustomSettingInternal customSettingInternal)
        {
            // Same shape as ConvertToViewGroup: null gives null, the info passes through, and only
            // the data is converted.
            if (customSettingInternal == null)
                return null;

            return new CustomSetting()
            {
                CustomSettingInfo = customSettingInternal.CustomSettingInfo,
                CustomSettingData = ConvertToCustomSettingData(customSettingInternal.CustomSettingData)
            };
        }

        /// <summary>
        /// Convert from internal proxy class to public class
        /// </summary>
        /// <param name="customSettingInternalData">Internal version</param>
        /// <returns>Public version</returns>
        public static CustomSettingData ConvertToCustomSettingData(CustomSettingInternalData customSettingInternalData)
        {
            if (customSettingInternalData == null)
                return null;

            CustomSettingData returnCustomSettingData = new CustomSettingData();

            // Only DataVersion is copied, since custom setting data has no XML format version.
            returnCustomSettingData.DataVersion = customSettingInternalData.DataVersion;

            // Null or empty XML is skipped, so this method does not set CustomSettingDataXml.
            if (!string.IsNullOrEmpty(customSettingInternalData.CustomSettingDataXml))
            {
                System.Xml.XmlDocument xxd = new System.Xml.XmlDocument();
                // Malformed XML throws XmlException here. The parse neither reads nor requires an
                // id attribute on the top element.
                xxd.LoadXml(customSettingInternalData.CustomSettingDataXml);
                returnCustomSettingData.CustomSettingDataXml = xxd;
            }

            return returnCustomSettingData;
        }


        /// <summary>
        /// Convert from public class to internal proxy class
        /// </summary>
        /// <param name="customSetting">Public version</param>
        /// <returns>Internal version</returns>
        public static CustomSettingInternal ConvertToCustomSettingInternal(CustomSetting customSetting)
        {
            // Null in, null out; otherwise the info passes through and the data goes through
            // ConvertToCustomSettingInternalData.
            if (customSetting == null)
                return null;

            return new CustomSettingInternal()
            {
                CustomSettingInfo = customSetting.CustomSettingInfo,
                CustomSettingData = ConvertToCustomSettingInternalData(customSetting.CustomSettingData)
            };
        }

        /// <summary>
        /// Convert from public class to internal proxy class
        /// </summary>
        /// <param name="customSettingData">Public version</param>
        /// <returns>Internal version</returns>
        public static CustomSettingInternalData ConvertToCustomSettingInternalData(CustomSettingData customSettingData)
        {
            if (customSettingData == null)
                return null;

            CustomSettingInternalData returnCustomSettingInternalData = new CustomSettingInternalData();
            returnCustomSettingInternalData.DataVersion = customSettingData.DataVersion;
            
            // A null document leaves CustomSettingDataXml null in the wire form.
            if (customSettingData.CustomSettingDataXml != null)
            {
                // Stores the whole document as a string via OuterXml, the form that
                // CustomSettingInternalData carries over the wire.
                returnCustomSettingInternalData.CustomSettingDataXml = customSettingData.CustomSettingDataXml.OuterXml;
            }

            return returnCustomSettingInternalData;
        }
        #endregion
    }
}
