/*
 * Runs as a scheduled task. It reads every stored evidence lock from the database in pages of 100,
 * puts them into the restore command, and sends that command through the local command processor.
 * It then waits up to two hours for one response. If the response reports EvidenceLockMissing, a
 * new evidence lock row is created for each returned item. Timeout and Success are only logged.
 * Any other outcome, including no response at all, is silently ignored. The ResponseSink property
 * is set to a NullResponseSink but is not used by ProcessTask.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents.ConfigurationObjects;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Sends the stored evidence locks for restore check and recreates the entries reported as missing.
    /// </summary>
    internal sealed class ScheduledRestoreCommand : ISchedulable
    {
        private CommandBase _command;

        /// <summary>
        /// Gets or sets the responses the command has produced.
        /// </summary>
        /// <value>The responses the command has produced.</value>
        public IResponseSink ResponseSink { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduledRestoreCommand"/> class.
        /// </summary>
        public ScheduledRestoreCommand(CommandBase command)
        {
            _command = command;
            ResponseSink = new NullResponseSink();
        }

        /// <summary>
        /// Processes the task.
        /// </summary>
        /// <param name="TaskId">The task id.</param>
        public void ProcessTask(Guid TaskId)
        {
            // Any command other than a RestoreEvidenceLockCommand makes the task do nothing.
            RestoreEvidenceLockCommand command = _command as RestoreEvidenceLockCommand;
            if (command == null)
            {
                return;
            }

            //Query markeddata from database
            command.RestoreData.Clear();
            // Gathers all pages here, while evidenceLockList holds only the most recent page for
            // the stop check.
            List<EvidenceLockRestoreData> savedmarkedDataList = new List<EvidenceLockRestoreData>();
            List<EvidenceLockRestoreData> evidenceLockList = new List<EvidenceLockRestoreData>();

            //Process data in batches since the command can be too big for the CommandChannel.
            int pageLimit = 100;
            int pageNr = 0;

            do
            {
                evidenceLockList.Clear();
                evidenceLockList.AddRange(MarkedDataDevice.QueryEvidenceLockToRestore(pageNr, pageLimit));
                savedmarkedDataList.AddRange(evidenceLockList);
                pageNr++;
            } while (evidenceLockList.Count == pageLimit);

            // Replaces the command's restore data with everything collected. The data is filled in
            // on the stored command object itself, which is then sent.
            command.ResetRestoreData(new Collection<EvidenceLockRestoreData>(savedmarkedDataList));

            #region Local console
            // Runs under a server-service call context, not under a user's identity.
            var handle = LocalCommandProcessor.Instance.ProcessCommandAsync(_command, Server.Instance.CreateServerServiceCallContextUserInfo());
            ResponseBase resp;
            try
            {
                // The two-hour wait matches the per-recorder SendCommand timeout in
                // RestoreEvidenceLockCommandHandler. A timeout leaves resp as null.
                resp = handle.GetNextResponse(TimeSpan.FromHours(2)); 
            }
            catch (TimeoutException)
            {
                resp = null;
            }

            var respRestore = resp as ResponseRestoreEvidenceLock;
            if (respRestore != null)
            {
                if (respRestore.Status == RestoreEvidenceLockResponseStatus.EvidenceLockMissing)
                {
                    Server.Instance.Logger.LogInfo("Restore of EvidenceLock from MediaDatabase required. Start recreating entries.");
                    foreach (EvidenceLockRestoreData restoreData in respRestore.RestoreData)
                    {
                        // Each restored entry gets a new random marked-data id, so recreated locks
                        // never reuse an id.
                        MarkedDataDevice.CreateRestoredEvidenceLock(Guid.NewGuid().ToString(), restoreData.RetentionId, restoreData.Devices.ToArray(), restoreData.UserName,
                            restoreData.Header, restoreData.StartDate, restoreData.EndDate, restoreData.ExpiryDate, restoreData.StickerSizes);
                    }
                }
                else if (respRestore.Status == RestoreEvidenceLockResponseStatus.Timeout)
                {
                    Server.Instance.Logger.LogError("Restore of EvidenceLock from MediaDatabase failed.");
                }
                else if (respRestore.Status == RestoreEvidenceLockResponseStatus.Success)
                {
                    Server.Instance.Logger.LogInfo("EvidenceLock configuration is in sync with MediaDatabase.");
                }
            }
            #endregion
        }
    }
}
