using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Updates the stored size of one evidence lock, or of all of them: each recording server that
    /// holds devices of a lock is asked for the lock's sizes, and the sizes are stored when every one
    /// of those servers answered. A lock that misses an answer keeps its stored size, so that a later
    /// check tries it again.
    /// </summary>
    internal sealed class UpdateEvidenceLockSizesCommandHandler : ICommandHandler
    {
        private static readonly TimeSpan _responseTimeout = TimeSpan.FromMinutes(1);

        private readonly IServerEnvironment _serverEnvironment;

        public UpdateEvidenceLockSizesCommandHandler(IServerEnvironment serverEnvironment)
        {
            _serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// The handler keeps no per-call state, so the same instance is shared instead of copied.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            if (command is not UpdateEvidenceLockSizesCommand cmd)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            if (state is not ICallContextInfo callContext)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink",
                    "A response sink was not passed to the Execute() method.");
            }

            bool allUpdated = true;
            using (IEvidenceLockComponent dataAccess = _serverEnvironment.DataComponentFactory.CreateEvidenceLockComponent())
            {
                List<Guid> evidenceLockIds = cmd.AllEvidenceLocks ? dataAccess.QueryAllEvidenceLockIds() : new List<Guid> { cmd.EvidenceLockId };

                foreach (var evidenceLock in dataAccess.QueryDeviceEvidenceLocks(evidenceLockIds).GroupBy(d => d.IdEvidenceLock))
                {
                    var sizes = new List<DeviceEvidenceLockSize>();
                    bool complete = true;
                    foreach (Guid recorderId in evidenceLock.Select(d => d.IdRecorder).Distinct())
                    {
                        QueryDeviceEvidenceLockSizesResponse response = QuerySizes(recorderId, evidenceLock.Key, callContext);
                        if (response == null)
                        {
                            complete = false;
                            break;
                        }
                        sizes.AddRange(response.Sizes);
                    }

                    if (complete)
                    {
                        dataAccess.UpdateEvidenceLockSize(evidenceLock.Key, sizes);
                    }
                    else
                    {
                        allUpdated = false;
                    }
                }
            }

            responseSink.AddResponse(allUpdated ? (ResponseBase)new SuccessResponse() : new FailResponse());
        }

        /// <summary>
        /// The sizes that a recording server reports for the lock, or null when it is not connected,
        /// does not answer in time or answers otherwise.
        /// </summary>
        private QueryDeviceEvidenceLockSizesResponse QuerySizes(Guid recorderId, Guid evidenceLockId, ICallContextInfo callContext)
        {
            IRecorderCommManager recorderCommManager = _serverEnvironment.RecorderCommManager;
            Guid serviceId = recorderCommManager.QueryRecorderServiceId(recorderId);
            if (serviceId == Guid.Empty || !recorderCommManager.IsRecorderAttachedAndConnected(serviceId))
            {
                Server.Instance.Logger.LogDebug("Evidence lock {EvidenceLockId}: the recording server {RecorderId} is not connected.", evidenceLockId, recorderId);
                return null;
            }

            try
            {
                var query = new QueryDeviceEvidenceLockSizesCommand { EvidenceLockId = evidenceLockId };
                using (IMessageManagerResponseCollector collector = _serverEnvironment.MessageManager.SendCommand(serviceId, query, callContext))
                {
                    return collector.GetNextResponse(_responseTimeout) as QueryDeviceEvidenceLockSizesResponse;
                }
            }
            catch (TimeoutException)
            {
                Server.Instance.Logger.LogWarning("Evidence lock {EvidenceLockId}: no sizes from the recording server {RecorderId} in time.", evidenceLockId, recorderId);
            }
            catch (RecorderNotFoundException)
            {
            }
            catch (NotSupportedByLegacyRecorderException)
            {
            }
            return null;
        }
    }
}
