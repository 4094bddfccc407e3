/*
 * Serializable recorder records and the static helpers that fetch them. RecorderModifiedData
 * carries only an id and a modification time for change tracking. RecorderData holds the full
 * recorder configuration and derives two web server URIs from its host, port, certificate and
 * public access fields. Each helper opens a recorder data component from the request context,
 * forwards one query and disposes the component on return.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Management.Server
{
    #region Recorder queries

    [DataContract]
    public class RecorderModifiedData
    {
        #region Public Members

        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        #endregion
    }

    [DataContract]
    public sealed class RecorderData
    {
        #region Public Members

        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public Guid ServiceId { get; set; }

        [DataMember(IsRequired = true)]
        public String Name { get; set; }

        [DataMember(IsRequired = true)]
        public String Description { get; set; }

        [DataMember(IsRequired = true)]
        public int SynchronizationTime { get; set; }

        [DataMember(IsRequired = true)]
        public String HostName { get; set; }

        [DataMember(IsRequired = true)]
        public bool CertificateConfigured { get; set; }

        [DataMember(IsRequired = true)]
        public String WebServerHostName { get; set; }

        [DataMember(IsRequired = true)]
        public int WebServerPort { get; set; }

        /// <summary>
        /// Computed on every read from the current property values: CertificateConfigured picks an
        /// https URI, otherwise http, built from WebServerHostName and WebServerPort. The property
        /// has no setter.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string WebServerUri
        {
            get { return CertificateConfigured ? UriHandling.CreateHttpsUri(WebServerHostName, WebServerPort).AbsoluteUri : UriHandling.CreateHttpUri(WebServerHostName, WebServerPort).AbsoluteUri; }
        }

        [DataMember(IsRequired = true)]
        public bool PublicAccessEnabled { get; set; }

        [DataMember(IsRequired = true)]
        public String PublicWebServerHostName { get; set; }

        [DataMember(IsRequired = true)]
        public int PublicWebServerPort { get; set; }

        /// <summary>
        /// Empty unless public access is enabled and a public host name is set. For example,
        /// PublicAccessEnabled true with an empty PublicWebServerHostName still gives String.Empty.
        /// Otherwise the scheme follows CertificateConfigured as in WebServerUri, but with the
        /// public host and port.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string WebServerUriConfiguration
        {
            get
            {
                return PublicAccessEnabled && !String.IsNullOrEmpty(PublicWebServerHostName) ? (CertificateConfigured ? UriHandling.CreateHttpsUri(PublicWebServerHostName, PublicWebServerPort).AbsoluteUri : UriHandling.CreateHttpUri(PublicWebServerHostName, PublicWebServerPort).AbsoluteUri) : String.Empty;
            }
        }

        [DataMember(IsRequired = true)]
        public String TimeZoneName { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        #endregion

        #region Data Accessor methods

        /// <summary>
        /// Passes the recorder id array straight to the component; no filtering happens here.
        /// </summary>
        internal static IEnumerable<RecorderData> QueryEnabledRecorders(IGeminiRequestContext requestContext, Guid[] recorderIds)
        {
            using (IRecorderDataComponent recorderComponent = requestContext.CreateRecorderDataComponent())
            {
                return recorderComponent.QueryEnabledRecorders(recorderIds);
            }
        }

        internal static RecorderData QueryActiveRecorder(IGeminiRequestContext requestContext, Guid recorderId)
        {
            using (IRecorderDataComponent recorderComponent = requestContext.CreateRecorderDataComponent())
            {
                return recorderComponent.QueryActiveRecorder(recorderId);
            }
        }

        internal static IEnumerable<RecorderModifiedData> QueryRecordersChangedAfter(IGeminiRequestContext requestContext, DateTime changesFrom)
        {
            using (IRecorderDataComponent recorderComponent = requestContext.CreateRecorderDataComponent())
            {
                return recorderComponent.QueryRecordersChangedAfter(changesFrom);
            }
        }

        #endregion
    }

    #endregion
}
