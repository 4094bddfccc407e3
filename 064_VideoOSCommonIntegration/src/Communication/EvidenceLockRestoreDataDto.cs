/*
 * Converts evidence-lock restore data between Command.EvidenceLockRestoreData and this
 * serializable DTO, which the legacy interfaces carry. Create copies each property of a command
 * object into a new DTO. CreateEvidenceLockRestoreData builds a command object back from a DTO
 * through that type's constructor. Both methods throw ArgumentNullException on a null argument and
 * check no other value.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// DTO for ERM item that needs restore after the VMS database is restored
    /// </summary>
    [Serializable]
    [Obsolete("We need to keep class only because it is used in legacy interfaces.")]
    public class EvidenceLockRestoreDataDto
    {
        public string RetentionId { get; set; }
        public string Header { get; set; }
        public string UserName { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public long Size { get; set; }
        public ICollection<string> Devices { get; set; }
        public StickerSizeCollection StickerSizes { get; set; }

        /// <summary>
        /// The restore data as the legacy interfaces carry it (its size is the sum of its sticker sizes).
        /// </summary>
        public static EvidenceLockRestoreDataDto Create(Command.EvidenceLockRestoreData restoreData)
        {
            if (restoreData == null)
                throw new ArgumentNullException(nameof(restoreData));
            return new EvidenceLockRestoreDataDto
            {
                RetentionId = restoreData.RetentionId,
                Header = restoreData.Header,
                UserName = restoreData.UserName,
                StartDate = restoreData.StartDate,
                EndDate = restoreData.EndDate,
                ExpiryDate = restoreData.ExpiryDate,
                Size = restoreData.Size,
                Devices = restoreData.Devices,
                StickerSizes = restoreData.StickerSizes
            };
        }

        /// <summary>
        /// Size is not among the constructor arguments, so this method does not pass on the DTO's
        /// Size value.
        /// </summary>
        public static Command.EvidenceLockRestoreData CreateEvidenceLockRestoreData(EvidenceLockRestoreDataDto restoreDataDto)
        {
            if (restoreDataDto == null)
                throw new ArgumentNullException(nameof(restoreDataDto));
            // A null StickerSizes becomes an empty StickerSize array. The cast to
            // IEnumerable<StickerSize> gives both operands of ?? a common type. Devices is passed
            // on as it is, even when null.
            return new Command.EvidenceLockRestoreData(restoreDataDto.Devices, restoreDataDto.RetentionId, restoreDataDto.Header, restoreDataDto.UserName,
                restoreDataDto.StartDate, restoreDataDto.EndDate, restoreDataDto.ExpiryDate, (IEnumerable<StickerSize>)restoreDataDto.StickerSizes ?? new StickerSize[0]);
        }
    }
}
