using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Internal command to update the stored sizes of evidence locks: of one evidence lock, or of
    /// all of them when <see cref="EvidenceLockId"/> is empty.
    /// </summary>
    internal sealed class UpdateEvidenceLockSizesCommand : CommandBase
    {
        private UpdateEvidenceLockSizesCommand(Guid evidenceLockId)
        {
            EvidenceLockId = evidenceLockId;
        }

        /// <summary>
        /// The evidence lock to update; Guid.Empty for all evidence locks.
        /// </summary>
        public Guid EvidenceLockId { get; }

        /// <summary>
        /// True when all evidence locks are to be updated.
        /// </summary>
        public bool AllEvidenceLocks => EvidenceLockId == Guid.Empty;

        public static UpdateEvidenceLockSizesCommand CreateSingleEvidenceLockSizesCommand(Guid evidenceLockId)
        {
            if (evidenceLockId == Guid.Empty)
            {
                throw new ArgumentException("An evidence lock id is required.", nameof(evidenceLockId));
            }

            return new UpdateEvidenceLockSizesCommand(evidenceLockId);
        }

        public static UpdateEvidenceLockSizesCommand CreateAllEvidenceLockSizesCommand()
        {
            return new UpdateEvidenceLockSizesCommand(Guid.Empty);
        }
    }
}
