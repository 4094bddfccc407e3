/*
 * Defines data-contract records for restricted media. RestrictedMedia is a restriction with its
 * devices, header, description, user and time span, and its properties can only be set inside the
 * class. RestrictedMediaLive is a restriction on one device, and its properties can be set from
 * outside. The two result types pair these records with fault and warning device arrays and a
 * status. Both restriction types find their device Item by trying the camera, microphone, speaker
 * and then metadata kinds in turn.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    [Serializable]
    [DataContract(Name = "RestrictedMedia", Namespace = "urn:example-vendor")]
    public class RestrictedMedia
    {
        [DataMember]
        public FQID FQID { get; private set; }

        [DataMember]
        public Collection<FQID> Devices { get; private set; }

        [DataMember]
        public string Header { get; private set; }

        [DataMember]
        public string Description { get; private set; }

        [DataMember]
        public string UserName { get; private set; }

        [DataMember]
        public DateTime LastModified { get; private set; }

        [DataMember]
        public DateTime StartTime { get; private set; }

        [DataMember]
        public DateTime EndTime { get; private set; }

        public RestrictedMedia(FQID restrictedMediaFQID, IEnumerable<FQID> devices, string header, string description, string userName, DateTime lastModified, DateTime startTime, DateTime endTime)
        {
            FQID = restrictedMediaFQID;

            // ToList copies the caller's sequence into a new list, so later changes to that
            // sequence do not change Devices.
            Devices = new Collection<FQID>(devices.ToList());
            Header = header;
            Description = description;
            UserName = userName;
            LastModified = lastModified;
            StartTime = startTime;
            EndTime = endTime;
        }
        
        public Item GetDeviceItem()
        {
            // The ?? chain stops at the first kind that finds an Item, so a camera with the same
            // id wins over the other kinds; the result is null if none of the four kinds match.
            // The id used here is FQID.ParentId, not ObjectId.
            return GetDeviceItem(FQID.ParentId, Kind.Camera) ??
                    GetDeviceItem(FQID.ParentId, Kind.Microphone) ??
                    GetDeviceItem(FQID.ParentId, Kind.Speaker) ??
                    GetDeviceItem(FQID.ParentId, Kind.Metadata);
        }

        private Item GetDeviceItem(Guid id, Guid kind)
        {
            // A server id that has a UserContext is looked up in that context's configuration, and
            // otherwise in the shared Configuration.Instance.
            if (FQID.ServerId.UserContext != null)
                return FQID.ServerId.UserContext.Configuration.GetItem(id, kind);

            return Configuration.Instance.GetItem(id, kind);
        }

        /// <summary>
        /// Builds an FQID of kind RestrictedMedia with FolderType.No, passing the server's own Id
        /// before objectId.
        /// </summary>
        public static FQID MakeFQID(ServerId serverid, Guid objectId)
        {
            return new FQID(serverid, serverid.Id, objectId, FolderType.No, Kind.RestrictedMedia);
        }
    }
    [Serializable]
    [DataContract(Name = "RestrictedMediaLive", Namespace = "urn:example-vendor")]
    public class RestrictedMediaLive
    {
        [DataMember]
        public FQID Device { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        public Item GetDeviceItem()
        {
            // Unlike RestrictedMedia, the lookup here uses Device.ObjectId, and it tries the kinds
            // in the same order.
            return GetDeviceItem(Device.ObjectId, Kind.Camera) ??
                   GetDeviceItem(Device.ObjectId, Kind.Microphone) ??
                   GetDeviceItem(Device.ObjectId, Kind.Speaker) ??
                    GetDeviceItem(Device.ObjectId, Kind.Metadata);
        }

        private Item GetDeviceItem(Guid id, Guid kind)
        {
            if (Device.ServerId.UserContext != null)
                return Device.ServerId.UserContext.Configuration.GetItem(id, kind);

            return Configuration.Instance.GetItem(id, kind);
        }
    }

    [Serializable]
    [DataContract(Name = "RestrictedMediaLiveResult", Namespace = "urn:example-vendor")]
    public class RestrictedMediaLiveResult
    {
        /// <summary>
        /// The live result carries an array of restrictions, while RestrictedMediaResult carries a
        /// single one.
        /// </summary>
        [DataMember]
        public RestrictedMediaLive[] RestrictedMedia { get; set; }
        [DataMember]
        public FaultDevice[] FaultDevices { get; set; }

        [DataMember]
        public RestrictedMediaResultStatus Status { get; set; }

        [DataMember]
        public WarningDevice[] WarningDevices { get; set; }
    }
    [Serializable]
    [DataContract(Name = "RestrictedMediaResult", Namespace = "urn:example-vendor")]
    public class RestrictedMediaResult
    {
        [DataMember]
        public RestrictedMedia RestrictedMedia { get; set; }

        [DataMember]
        public FaultDevice[] FaultDevices { get; set; }

        [DataMember]
        public RestrictedMediaResultStatus Status { get; set; }

        [DataMember]
        public WarningDevice[] WarningDevices { get; set; }
    }
}
