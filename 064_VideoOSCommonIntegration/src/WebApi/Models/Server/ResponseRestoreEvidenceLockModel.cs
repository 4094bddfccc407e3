using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Response to restore evidence lock from the server.
    /// </summary>
    public class ResponseRestoreEvidenceLockModel : ResponseModel
    {
        /// <summary>
        /// Gets or sets the restore status.
        /// </summary>
        [Required]
        public RestoreEvidenceLockResponseStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the evidence lock restore data.
        /// </summary>
        [Required]
        public Collection<EvidenceLockRestoreDataModel> RestoreData { get; set; }

        /// <summary>
        /// Converts a restore response command status to the corresponding web api status.
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public static RestoreEvidenceLockResponseStatus ConvertStatus(VideoOS.Common.Integration.Command.RestoreEvidenceLockResponseStatus status)
        {
            // The command and web enums share names but are separate types, so each value is
            // mapped by hand rather than cast.
            switch (status)
            {
                case VideoOS.Common.Integration.Command.RestoreEvidenceLockResponseStatus.Success:
                    return Models.Server.RestoreEvidenceLockResponseStatus.Success;
                case VideoOS.Common.Integration.Command.RestoreEvidenceLockResponseStatus.RestoreStickers:
                    return Models.Server.RestoreEvidenceLockResponseStatus.RestoreStickers;
                case VideoOS.Common.Integration.Command.RestoreEvidenceLockResponseStatus.Failed:
                    return Models.Server.RestoreEvidenceLockResponseStatus.Failed;
            }

            // Reached only by a value outside the three known states, such as an integer cast to
            // the enum.
            throw new ArgumentException(
                string.Format(CultureInfo.InvariantCulture,
                    "Tried to convert an unsupported enumeration value. {0}", status));
        }

        /// <summary>
        /// Converts a RestoreEvidenceLockResponseStatus to the corresponding command version.
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public static VideoOS.Common.Integration.Command.RestoreEvidenceLockResponseStatus ConvertStatus(RestoreEvidenceLockResponseStatus status)
        {
            // The mapping must mirror the conversion above so a status survives a round trip
            // unchanged.
            switch (status)
            {
                case Models.Server.RestoreEvidenceLockResponseStatus.Success:
                    return VideoOS.Common.Integration.Command.RestoreEvidenceLockResponseStatus.Success;
                case Models.Server.RestoreEvidenceLockResponseStatus.RestoreStickers:
                    return VideoOS.Common.Integration.Command.RestoreEvidenceLockResponseStatus.RestoreStickers;
                case Models.Server.RestoreEvidenceLockResponseStatus.Failed:
                    return VideoOS.Common.Integration.Command.RestoreEvidenceLockResponseStatus.Failed;
            }

            // Reached only by a value outside the three known states.
            throw new ArgumentException(
                string.Format(CultureInfo.InvariantCulture,
                    "Tried to convert an unsupported enumeration value. {0}", status));
        }

        /// <summary>
        /// Converts a command an EvidenceLockRestoreDataModel collection.
        /// </summary>
        /// <param name="restoreData"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Collection<EvidenceLockRestoreDataModel> ConvertRestoreData(
            Collection<EvidenceLockRestoreData> restoreData)
        {
            // An empty collection gives an empty result; only null is rejected.
            if (restoreData == null) throw new ArgumentNullException(nameof(restoreData));

            Collection<EvidenceLockRestoreDataModel> collection = new Collection<EvidenceLockRestoreDataModel>();
            foreach (EvidenceLockRestoreData data in restoreData)
            {
                EvidenceLockRestoreDataModel model = new EvidenceLockRestoreDataModel
                {
                    EndDate = data.EndDate,
                    ExpiryDate = data.ExpiryDate,
                    Header = data.Header,
                    RetentionId = data.RetentionId,
                    StartDate = data.StartDate,
                    UserName = data.UserName
                };

                // The device collection is shared with the source, not copied.
                model.Devices = data.Devices;
                // StickerSizes must not be null on the source, or this selection throws.
                model.StickerSizes = data.StickerSizes.Select(ssd => StickerSizeModel.CreateStickerSizeModel(ssd.DeviceId, ssd.Size)).ToList();

                collection.Add(model);
            }

            return collection;
        }
    }

    /// <summary>
    /// Model to use to restore a sticker to the current SiteDataStore
    /// </summary>
    public class EvidenceLockRestoreDataModel
    {
        /// <summary>
        /// Starts as a list from the constructor, but the setter accepts null, after which Size
        /// throws.
        /// </summary>
        private ICollection<StickerSizeModel> _stickerSizes;

        /// <summary>
        /// Ctor
        /// </summary>
        public EvidenceLockRestoreDataModel()
        {
            // Both collections start empty so that Size and conversion work on a new model.
            Devices = new List<string>();
            StickerSizes = new List<StickerSizeModel>();
        }

        /// <summary>
        /// Gets or sets the claim retention ID.
        /// </summary>
        public string RetentionId { get; set; }

        /// <summary>
        /// Gets or sets the claim header.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the name of the user performing the action.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the start date and time used in the claim.
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date and time used in the claim.
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets the expiry date used in the claim.
        /// </summary>
        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// Sum og all <see cref="StickerSize"/> within this instance
        /// </summary>
        public long Size
        {
            // For example, sizes of 100 and 250 give 350; an empty collection gives 0.
            get { return StickerSizes.Sum(ss => ss.Size); }
        }

        /// <summary>
        /// Gets or sets the devices belonging to the deleted stickers.
        /// </summary>
        public ICollection<string> Devices { get; set; }

        /// <summary>
        /// Gets the StickerSizes.
        /// </summary>
        public ICollection<StickerSizeModel> StickerSizes
        {
            get { return _stickerSizes; }
            set { _stickerSizes = value; }
        }

        /// <summary>
        /// Creates an instance of <see cref="EvidenceLockRestoreData"/> from the current command model.
        /// </summary>
        /// <param name="evidenceLockRestoreDataModel"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static EvidenceLockRestoreData CreateEvidenceLockRestoreData(
            EvidenceLockRestoreDataModel evidenceLockRestoreDataModel)
        {
            if (evidenceLockRestoreDataModel == null) throw new ArgumentNullException(nameof(evidenceLockRestoreDataModel));

            // A null StickerSizes makes this throw after the null check on the model itself.
            var stickerSizes = evidenceLockRestoreDataModel.StickerSizes
                .Select(ssd => StickerSizeModel.CreateStickerSize(ssd.DeviceId, ssd.Size)).ToList();

            return new EvidenceLockRestoreData(evidenceLockRestoreDataModel.Devices,
                evidenceLockRestoreDataModel.RetentionId,
                evidenceLockRestoreDataModel.Header,
                evidenceLockRestoreDataModel.UserName,
                evidenceLockRestoreDataModel.StartDate,
                evidenceLockRestoreDataModel.EndDate,
                evidenceLockRestoreDataModel.ExpiryDate,
                stickerSizes);
        }
    }

    /// <summary>
    /// Contains information about the size for a given device.
    /// </summary>
    public class StickerSizeModel
    {
        /// <summary>
        /// Gets or sets Device Id this size is related to.
        /// </summary>
        [RequiredNonemptyGuid]
        public Guid DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        [Required]
        public long Size { get; set; }

        /// <summary>
        /// Creates a new <see cref="StickerSize"/>.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static StickerSize CreateStickerSize(Guid deviceId, long size)
        {
            return new StickerSize(deviceId, size);
        }

        /// <summary>
        /// Creates a new <see cref="StickerSizeModel"/>
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static StickerSizeModel CreateStickerSizeModel(Guid deviceId, long size)
        {
            return new StickerSizeModel {DeviceId = deviceId, Size = size};
        }
    }
}
