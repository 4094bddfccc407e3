/*
 * Request model naming one evidence lock by id, with conversions to and from
 * QueryDeviceEvidenceLockSizesCommand.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class QueryDeviceEvidenceLockSizesModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid EvidenceLockId { get; set; }

        /// <summary>
        /// Copies only EvidenceLockId, so CallContext and Token stay at their defaults until the
        /// caller sets them.
        /// </summary>
        public static QueryDeviceEvidenceLockSizesModel FromCommand(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            return new QueryDeviceEvidenceLockSizesModel
            {
                EvidenceLockId = command.EvidenceLockId,
            };
        }

        /// <summary>
        /// Carries only EvidenceLockId over; the call context and token are not part of the
        /// command.
        /// </summary>
        public QueryDeviceEvidenceLockSizesCommand ToCommand()
        {
            return new QueryDeviceEvidenceLockSizesCommand
            {
                EvidenceLockId = EvidenceLockId,
            };
        }
    }
}
