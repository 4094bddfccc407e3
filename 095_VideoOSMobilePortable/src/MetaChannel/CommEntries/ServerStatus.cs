/*
 * Describes a server's status for Newtonsoft.Json, XmlSerializer and the DataContract serializers,
 * and each of them sees a different set of members. The data-contract form carries only the
 * DataMember members. The JSON and XML forms carry the version, users, cameras and endpoint data.
 * The start time is stored as the string UpSinceString, and UpSince is a typed view that parses
 * that string on every read.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;

#endregion

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Members without DataMember, including ServerVersion, MobileUsers, Cameras, ServerEndpoints,
    /// EndpointsLastCheck and ExternalIp, are left out of the data-contract form.
    /// </summary>
    [DataContract]
    public class ServerStatus
    {
        #region XmlElementName constants

        public const string UpSinceXmlName = "UpSince";
        public const string ServerVersionXmlName = "ServerVersion";
        public const string CpuUsageXmlName = "CpuUsage";
        public const string ThreadsCountXmlName = "ThreadsCount";
        public const string MobileUsersName = "MobileUsers";
        public const string SingleUserName = "User";
        public const string CamerasXmlName = "Cameras";
        public const string SingleCameraXmlName = "Camera";

        public const string ServerEndpointsXmlName = "ServerEndpoint";

        public const string LastCheckXmlName = "EndpointsLastCheck";
        public const string ServerIpXmlName = "ServerIp";
        public const string HwAcceleratedCountXmlName = "HwAcceleratedCount";
        public const string HwAcceleratedTypeXmlName = "HwAcceleratedType";

        #endregion

        [JsonProperty("ServerVersion")]
        [XmlElement(ElementName = ServerVersionXmlName)]
        public ServerVersion ServerVersion;

        [JsonProperty("UpSince")]
        [XmlElement(ElementName = UpSinceXmlName)]
        [DataMember]
        public string UpSinceString { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        [DataMember]
        public DateTime UpSince
        {
            // If TimeConverter cannot parse the string, the error is logged and the current UTC
            // time is returned, so a bad or missing value looks like a fresh start and changes on
            // every read.
            get
            {
                DateTime upSinceDate;
                try
                {
                    upSinceDate = TimeConverter.FromString(UpSinceString);
                }
                catch (Exception ex)
                {
                    upSinceDate = DateTime.UtcNow;

                    Logger.Instance.Log(LogContent.Error, "ServerStatus.UpSince.Get", ex.Message);
                }

                return upSinceDate;
            }
            // Setting stores only the millisecond string form; no DateTime is kept.
            set { UpSinceString = TimeConverter.ToMilisecString(value); }
        }

        [JsonProperty("CpuUsage")]
        [XmlElement(ElementName = CpuUsageXmlName)]
        [DataMember]
        public long CpuUsagePercentage { get; set; }

        [JsonProperty("ThreadsCount")]
        [XmlElement(ElementName = ThreadsCountXmlName)]
        [DataMember]
        public long ThreadsCount { get; set; }

        [JsonProperty("MobileUsers")]
        [XmlArray(ElementName = MobileUsersName)]
        [XmlArrayItem(ElementName = SingleUserName)]
        public List<MobileUser> MobileUsers { get; set; }

        [JsonProperty("Cameras")]
        [XmlArray(ElementName = CamerasXmlName)]
        [XmlArrayItem(ElementName = SingleCameraXmlName)]
        public List<Camera> Cameras { get; set; }

        /// <summary>
        /// Set on its own and not derived from MobileUsers.Count; JSON and XML both omit it.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        [DataMember]
        public long UsersCount { get; set; }

        /// <summary>
        /// Only MobileUsers and Cameras start as empty lists; ServerEndpoints stays null until
        /// assigned.
        /// </summary>
        public ServerStatus()
        {
            this.MobileUsers = new List<MobileUser>();
            this.Cameras = new List<Camera>();
        }

        [JsonProperty("ServerEndpoint")]
        [XmlElement(ServerEndpointsXmlName)]
        public List<ServerEndpoint> ServerEndpoints { get; set; }

        [JsonProperty("EndpointsLastCheck")]
        [XmlElement(LastCheckXmlName)]
        public DateTime EndpointsLastCheck { get; set; }
        
        [JsonProperty("ServerIp")]
        [XmlElement(ServerIpXmlName)]
        public string ExternalIp { get; set; }
        
        /// <summary>
        /// There is no XmlIgnore, so XmlSerializer still writes these two under their property
        /// names, while JSON omits them.
        /// </summary>
        [JsonIgnore]
        [DataMember]
        public long HwAcceleratedCount { get; set; }

        [JsonIgnore]
        [DataMember]
        public string HwAcceleratedType { get; set; }
    }
}
