/*
 * Defines paired request and response message bodies that are converted to and from XML strings.
 * Each class has a Serialize method that writes the instance to a string and a static Deserialize
 * method that rebuilds it from one. Each class keeps its own static XmlSerializer, which is built
 * when the type is first used and then shared by every later call. A sender fills an object, calls
 * Serialize and passes the string on. The receiver calls the matching class's Deserialize and must
 * check for null, because null stands for every kind of parse failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    #region GetAllSitesParams
    /// <summary>
    /// Request body for the all-sites query; its only data is one SiteId, written as a Guid string
    /// element.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAllSitesParams
    {
        /// <summary>
        /// The serializer is built once per type and then reused, because building an XmlSerializer
        /// is far more costly than running it.
        /// </summary>
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetAllSitesParams));

        public Guid SiteId { get; set; }

        /// <summary>
        /// StringWriter reports UTF-16, so the XML declaration at the top of the returned string
        /// names utf-16. The writer's format provider is fixed to the invariant culture, so the
        /// thread's culture has no effect on it.
        /// </summary>
        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Never throws. Malformed XML, a root element from a different message class, or a null
        /// value all produce null instead of an exception. A null value fails because StringReader
        /// rejects it, and the catch swallows that exception. Callers cannot tell these cases
        /// apart.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetAllSitesParams Deserialize(string value)
        {
            GetAllSitesParams instance = null;
            try
            {
                // The using block disposes the reader even when Deserialize throws, before control
                // reaches the empty catch.
                using (var stringReader = new StringReader(value))
                {
                    instance = (GetAllSitesParams)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            // This is still null if any step above threw, and is the parsed object otherwise.
            return instance;
        }
    }
    #endregion GetAllSitesParams

    #region GetAllSitesResponse
    /// <summary>
    /// Reply to the all-sites query, which carries the sites as a list.
    /// </summary>
    public class GetAllSitesResponse
    {
        /// <summary>
        /// SiteInfo is registered as an extra type so the serializer knows the element type of
        /// SiteInfos up front.
        /// </summary>
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetAllSitesResponse), new Type[] { typeof(SiteInfo) });

        /// <summary>
        /// Written as a SiteInfos element with one SiteInfo child per entry, each holding Id, Name
        /// and IsLPRSite. A null list is left out of the XML entirely.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public List<SiteInfo> SiteInfos { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetAllSitesResponse Deserialize(string value)
        {
            GetAllSitesResponse instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (GetAllSitesResponse)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion GetAllSitesResponse

    #region GetSitesParams
    /// <summary>
    /// Request body for the sites query; it has the same shape and XML handling as
    /// GetAllSitesParams but its own root element name. Because of that, each class's Deserialize
    /// rejects the other's output.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetSitesParams
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetSitesParams));

        public Guid SiteId { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetSitesParams Deserialize(string value)
        {
            GetSitesParams instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (GetSitesParams)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion GetSitesParams

    #region GetSitesResponse
    /// <summary>
    /// Reply to the sites query; it lays out its SiteInfo list the same way as GetAllSitesResponse.
    /// </summary>
    public class GetSitesResponse
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetSitesResponse), new Type[] { typeof(SiteInfo) });

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public List<SiteInfo> SiteInfos { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetSitesResponse Deserialize(string value)
        {
            GetSitesResponse instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (GetSitesResponse)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion GetSitesResponse

    #region GetVideoSourcesParams
    /// <summary>
    /// Request for the video sources of one site, which is identified by SiteId.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetVideoSourcesParams
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetVideoSourcesParams));

        public Guid SiteId { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetVideoSourcesParams Deserialize(string value)
        {
            GetVideoSourcesParams instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (GetVideoSourcesParams)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion GetVideoSourcesParams

    #region GetVideoSourcesResponse
    /// <summary>
    /// Reply carrying the video sources, with a flag that reports whether the sources are still
    /// being gathered.
    /// </summary>
    public class GetVideoSourcesResponse
    {
        /// <summary>
        /// VideoSourceInfo is registered so each list entry is written with its Id, SiteId, Name
        /// and SourceCameraId.
        /// </summary>
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetVideoSourcesResponse), new Type[] { typeof(VideoSourceInfo) });

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public List<VideoSourceInfo> VideoSourceInfos { get; set; }

        /// <summary>
        /// Written as a lowercase true or false element. When the element is missing on read, the
        /// property keeps its default of false.
        /// </summary>
        public bool RetrievalInProgress { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetVideoSourcesResponse Deserialize(string value)
        {
            GetVideoSourcesResponse instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (GetVideoSourcesResponse)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion GetVideoSourcesResponse

    #region AddToListParams
    /// <summary>
    /// Request to add one license plate. The plate travels as a string element, and a null plate is
    /// left out of the XML.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class AddToListParams
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(AddToListParams));

        public string LicensePlate { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static AddToListParams Deserialize(string value)
        {
            AddToListParams instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (AddToListParams)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion AddToListParams

    #region AddToListResponse
    /// <summary>
    /// Reply to the add request, with no properties. It serializes to an empty root element.
    /// </summary>
    public class AddToListResponse
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(AddToListResponse));

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static AddToListResponse Deserialize(string value)
        {
            // A non-null result here only means the reply was well-formed XML of this type, since
            // there is no content to check.
            AddToListResponse instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (AddToListResponse)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion AddToListResponse

    #region RemoveFromListParams
    /// <summary>
    /// Request to remove a plate. It names the target list both by ListId and by ListName, and
    /// scopes it with SiteId.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class RemoveFromListParams
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(RemoveFromListParams));

        public Guid SiteId { get; set; }

        public Guid ListId { get; set; }

        public string ListName { get; set; }

        public string LicensePlate { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static RemoveFromListParams Deserialize(string value)
        {
            RemoveFromListParams instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (RemoveFromListParams)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion RemoveFromListParams

    #region RemoveFromListResponse
    /// <summary>
    /// Reply to the remove request, with no properties; as with AddToListResponse, only null versus
    /// non-null carries information.
    /// </summary>
    public class RemoveFromListResponse
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(RemoveFromListResponse));

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static RemoveFromListResponse Deserialize(string value)
        {
            RemoveFromListResponse instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (RemoveFromListResponse)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion RemoveFromListResponse

    #region SetSearchFilterParams
    /// <summary>
    /// Request that sets a search filter from a plate string and a country code. Both are plain
    /// strings that the code passes through unchecked.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class SetSearchFilterParams
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(SetSearchFilterParams));
        
        public string LicensePlate { get; set; }
        public string CountryCode { get; set; }
        
        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static SetSearchFilterParams Deserialize(string value)
        {
            SetSearchFilterParams instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (SetSearchFilterParams)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion SetSearchFilterParams

    #region SetSearchFilterResponse
    /// <summary>
    /// Reply to the filter request, with no properties.
    /// </summary>
    public class SetSearchFilterResponse
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(SetSearchFilterResponse));

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static SetSearchFilterResponse Deserialize(string value)
        {
            SetSearchFilterResponse instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (SetSearchFilterResponse)_xmlSerializer.Deserialize(stringReader);
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion SetSearchFilterResponse

    #region GetLicensePlateListPropertiesParams
    /// <summary>
    /// Request for the properties stored with one plate entry, identified by plate, list, site and
    /// match item type.
    /// </summary>
    public class GetLicensePlateListPropertiesParams
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetLicensePlateListPropertiesParams));

        public string LicensePlate { get; set; }

        public Guid ListId { get; set; }

        public Guid SiteId { get; set; }

        /// <summary>
        /// XmlSerializer writes the enum by its member name. Renaming a member of MatchListItemType
        /// therefore breaks reading of messages written under the old name.
        /// </summary>
        public MatchListItemType MatchListItemType { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetLicensePlateListPropertiesParams Deserialize(string value)
        {
            GetLicensePlateListPropertiesParams instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (GetLicensePlateListPropertiesParams)_xmlSerializer.Deserialize(stringReader);
                    // Closing the reader here is followed by disposal at the end of the using
                    // block. Closing an already closed StringReader has no further effect.
                    stringReader.Close();
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion GetLicensePlateListPropertiesParams

    #region GetLicensePlateListPropertiesResponse
    /// <summary>
    /// Reply holding the properties of a plate entry as key and value pairs.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetLicensePlateListPropertiesResponse
    {
        /// <summary>
        /// PropertyInfo is registered so each entry is written as a PropertyInfo element with Key
        /// and Value children.
        /// </summary>
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetLicensePlateListPropertiesResponse), new Type[] { typeof(PropertyInfo) });

        /// <summary>
        /// The order of entries in the list is kept through a serialize and deserialize round trip.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public List<PropertyInfo> PropertyInfos { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetLicensePlateListPropertiesResponse Deserialize(string value)
        {
            GetLicensePlateListPropertiesResponse instance = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    instance = (GetLicensePlateListPropertiesResponse)_xmlSerializer.Deserialize(stringReader);
                    stringReader.Close();
                }
            }
            catch (Exception)
            {
            }
            return instance;
        }
    }
    #endregion GetLicensePlateListPropertiesResponse
}
