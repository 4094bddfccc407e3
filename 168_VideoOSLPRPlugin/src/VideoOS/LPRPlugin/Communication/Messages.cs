/*
 * Defines the message identifiers and the XML payload classes for requests and responses about
 * sites, video sources and license plate lists. Every payload class keeps one static XmlSerializer
 * for its own type. Serialize writes the object to an XML string, and the static Deserialize reads
 * that string back into an instance. Deserialize returns null on any failure instead of throwing.
 * The string from one class's Serialize is meant to be read by the same class's Deserialize,
 * because each serializer only accepts its own root element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace VideoOS.LPRPlugin.Communication
{
    /// <summary>
    /// String keys that name each kind of message. Each value is the namespace-qualified field
    /// name, so two kinds of message never share a key.
    /// </summary>
    internal static class MessageIds
    {
        internal static string GetSitesMessageId = "VideoOS.LPRPlugin.Communication.GetSitesMessageId";
        internal static string GetAllSitesMessageId =
            "VideoOS.LPRPlugin.Communication.GetAllSitesMessageId";
        internal static string GetVideoSourcesMessageId =
            "VideoOS.LPRPlugin.Communication.GetVideoSourcesMessageId";
        internal static string AddToListMessageId = "VideoOS.LPRPlugin.Communication.AddToListMessageId";
        internal static string RemoveFromListMessageId = "VideoOS.LPRPlugin.Communication.RemoveFromListMessageId";
        internal static string SetSearchFilterMessageId =
            "VideoOS.LPRPlugin.Communication.SetSearchFilterMessageId";
        /// <summary>
        /// Unlike the other entries, this value ends in "Request", which the field name lacks.
        /// Match messages against the value, not the field name.
        /// </summary>
        internal static string GetLicensePlateListPropertiesMessageId =
            "VideoOS.LPRPlugin.Communication.GetLicensePlateListPropertiesMessageIdRequest";
    }

    /// <summary>
    /// Request payload that holds only a site Guid. The suppression attribute only silences a
    /// code-analysis spelling rule and has no effect at run time.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetAllSitesParams
    {
        /// <summary>
        /// Built once when the class is first used and shared by Serialize and Deserialize.
        /// Creating an XmlSerializer generates serialization code, so a new one per call would
        /// repeat that cost.
        /// </summary>
        static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetAllSitesParams));

        /// <summary>
        /// Written as an element holding the Guid's text form. If the element is missing when read
        /// back, the property keeps Guid.Empty.
        /// </summary>
        public Guid SiteId { get; set; }

        /// <summary>
        /// Passes the invariant culture to the writer. Because a StringWriter reports UTF-16, the
        /// XML declaration in the result says encoding="utf-16".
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
        /// Swallows every exception and returns null. This covers a null argument, since
        /// StringReader throws on null, as well as malformed XML or a different root element.
        /// Callers must check for null.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetAllSitesParams Deserialize(string value)
        {
            // Starts as null so that any failure inside the try block leaves null as the result.
            GetAllSitesParams parameters = null;
            try
            {
                using (var reader = new StringReader(value))
                {
                    // If the root element does not match this type, XmlSerializer throws
                    // InvalidOperationException, and the catch below absorbs it.
                    parameters = (GetAllSitesParams)_xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                //Error occurred. Just silently ignore it. It will also say in the GetSitesResponse class...
            }

            return parameters;
        }
    }

    /// <summary>
    /// Response payload that carries the list of site infos.
    /// </summary>
    public class GetAllSitesResponse
    {
        /// <summary>
        /// The extra-types argument registers SiteInfo with the serializer next to the root type,
        /// so the SiteInfos items can be written and read.
        /// </summary>
        static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetAllSitesResponse), new Type[] { typeof(SiteInfo) });

        /// <summary>
        /// Gets or sets the site infos.
        /// </summary>
        /// <value>The site infos.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public List<SiteInfo> SiteInfos { get; set; }

        /// <summary>
        /// Same pattern as every other Serialize here: one XML string from the shared serializer.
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
        /// A null or unreadable input gives null rather than an exception.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetAllSitesResponse Deserialize(string value)
        {
            GetAllSitesResponse parameters = null;
            try
            {
                using (var reader = new StringReader(value))
                {
                    parameters = (GetAllSitesResponse)_xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                //Error occurred. Just silently ignore it. It will also say in the GetSitesResponse class...
            }

            return parameters;
        }
    }

    /// <summary>
    /// Request payload with one site Guid. It has the same shape as the all-sites request but is
    /// serialized under its own root element, so the two strings cannot be swapped.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetSitesParams
    {
        /// <summary>
        /// Serializer for this type only. A string made by GetAllSitesParams has a different root
        /// name and fails here, giving null.
        /// </summary>
        static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetSitesParams));

        public Guid SiteId { get; set; }

        /// <summary>
        /// Produces the XML text of the site id request.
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
        /// Returns null for null, empty or malformed input. A caller cannot tell a bad string from
        /// a missing one.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetSitesParams Deserialize(string value)
        {
            GetSitesParams parameters = null;
            try
            {
                using (var reader = new StringReader(value))
                {
                    parameters = (GetSitesParams)_xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                //Error occurred. Just silently ignore it. It will also say in the GetSitesResponse class...
            }

            return parameters;
        }
    }

    /// <summary>
    /// Response payload listing site infos for the requested sites.
    /// </summary>
    public class GetSitesResponse
    {
        /// <summary>
        /// Registers SiteInfo as a known type so the list items round-trip.
        /// </summary>
        static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetSitesResponse), new Type[] { typeof(SiteInfo) });

        /// <summary>
        /// Gets or sets the site info.This response parameter will always contain all site infos for all the sites as requested if the request was successful. 
        /// Even if a Management Server is not contacted, the site infos retrieved from that Management Server initially is returned.
        /// </summary>
        /// <value>The site info.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public List<SiteInfo> SiteInfos { get; set; }

        /// <summary>
        /// A null SiteInfos is left out of the XML. After Deserialize it reads back as null, not as
        /// an empty list.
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
        /// Any exception during reading is absorbed and null is returned.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetSitesResponse Deserialize(string value)
        {
            GetSitesResponse parameters = null;
            try
            {
                using (var reader = new StringReader(value))
                {
                    parameters = (GetSitesResponse)_xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                //Error occurred. Just silently ignore it. It will also say in the GetSitesResponse class...
            }

            return parameters;
        }
    }

    /// <summary>
    /// Request payload naming the site whose video sources are asked for.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class GetVideoSourcesParams
    {
        /// <summary>
        /// Shared serializer bound to this request type.
        /// </summary>
        static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetVideoSourcesParams));

        public Guid SiteId { get; set; }

        /// <summary>
        /// Writes the site id request as XML text.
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
        /// Null on failure, as with the other message types.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetVideoSourcesParams Deserialize(string value)
        {
            GetVideoSourcesParams parameters = null;
            try
            {
                using (var reader = new StringReader(value))
                {
                    parameters = (GetVideoSourcesParams)_xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                //Error occurred. Just silently ignore it. It will also say in the GetSitesResponse class...
            }

            return parameters;
        }
    }

    /// <summary>
    /// Response payload with one batch of video sources and a flag saying whether more batches
    /// follow.
    /// </summary>
    public class GetVideoSourcesResponse
    {
        /// <summary>
        /// Registers VideoSourceInfo so the items in VideoSourceInfos can be serialized.
        /// </summary>
        static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetVideoSourcesResponse), new Type[] { typeof(VideoSourceInfo) });

        /// <summary>
        /// Gets or sets information about the video sources per site.
        /// </summary>
        /// <value>The video source infos.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public List<VideoSourceInfo> VideoSourceInfos { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the retrieval is in progress. Use this to determine if more video source infos are arriving
        /// in subsequent calls to GetVideoSources().
        /// </summary>
        public bool RetrievalInProgress { get; set; }

        /// <summary>
        /// RetrievalInProgress is written as "true" or "false". A missing element reads back as
        /// false.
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
        /// Returns null instead of throwing, so the caller cannot see RetrievalInProgress when
        /// parsing fails.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetVideoSourcesResponse Deserialize(string value)
        {
            GetVideoSourcesResponse parameters = null;
            try
            {
                using (var reader = new StringReader(value))
                {
                    parameters = (GetVideoSourcesResponse)_xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                //Error occurred. Just silently ignore it. It will also say in the GetSitesResponse class...
            }

            return parameters;
        }
    }

    /// <summary>
    /// Request payload that carries only the plate text.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class AddToListParams
    {
        /// <summary>
        /// Serializer bound to the add-to-list request type.
        /// </summary>
        static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(AddToListParams));

        /// <summary>
        /// A null plate is left out of the XML and reads back as null.
        /// </summary>
        public string LicensePlate { get; set; }

        /// <summary>
        /// Writes the plate request as XML text.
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
        /// Null on any failure, including a null input string.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static AddToListParams Deserialize(string value)
        {
            AddToListParams parameters = null;
            try
            {
                using (var reader = new StringReader(value))
                {
                    parameters = (AddToListParams)_xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                //Error occurred. Just silently ignore it. It will also say in the GetSitesResponse class...
            }

            return parameters;
        }
    }

    /// <summary>
    /// Response payload with no public properties. Its serialized form is only an empty root
    /// element, so a non-null result from Deserialize is the only information it carries.
    /// </summary>
    public class AddToListResponse
    {
        /// <summary>
        /// The field used here is declared further down. It is still initialized before this method
        /// first touches it, because static field initializers run before the field is first
        /// accessed.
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
        /// Serializer bound to the empty response type.
        /// </summary>
        static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(AddToListResponse));

        /// <summary>
        /// Null on failure. Otherwise an empty instance is returned.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static AddToListResponse Deserialize(string value)
        {
            AddToListResponse parameters = null;
            try
            {
                using (var reader = new StringReader(value))
                {
                    parameters = (AddToListResponse)_xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                //Error occurred. Just silently ignore it. It will also say in the GetSitesResponse class...
            }

            return parameters;
        }
    }

    /// <summary>
    /// Request payload that identifies a plate, the list by both Guid and name, and the site.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class RemoveFromListParams
    {
        /// <summary>
        /// Serializer bound to the remove-from-list request type.
        /// </summary>
        static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(RemoveFromListParams));

        /// <summary>
        /// Missing Guid elements read back as Guid.Empty, and missing strings read back as null.
        /// Nothing checks that the ids and name agree.
        /// </summary>
        public Guid SiteId { get; set; }

        public Guid ListId { get; set; }

        public string ListName { get; set; }

        public string LicensePlate { get; set; }

        /// <summary>
        /// Writes all four properties as child elements of one root element.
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
        /// Returns null for unreadable input. A valid string with some elements missing still gives
        /// an instance with default values for those elements.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static RemoveFromListParams Deserialize(string value)
        {
            RemoveFromListParams parameters = null;
            try
            {
                using (var reader = new StringReader(value))
                {
                    parameters = (RemoveFromListParams)_xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                //Error occurred. Just silently ignore it. It will also say in the GetSitesResponse class...
            }

            return parameters;
        }
    }
}
