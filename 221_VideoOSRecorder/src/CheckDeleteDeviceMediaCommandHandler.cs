/*
 * Finds media-database tables whose track ids the configuration does not tie to a local or edge
 * device. It deletes such tables when the origin is Unknown and no device owns the track, and
 * tries to create a local archive for every track whose origin matches none of the switch cases.
 * Execute skips the run when the recorder is closing, a repair is in progress, or another run is
 * active. The static runRequests counter acts as a run-once guard shared by all handler instances.
 * Nothing is ever added to the response sink.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Recorder.ObjectModel.Media_DB;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Executes the check for redundant media tables.
    /// </summary>
    internal sealed class CheckDeleteDeviceMediaCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Static, so it guards every instance. Each call increments it, and any value above 1
        /// means a run is already active. Example: run A raises it to 1, a concurrent call B raises
        /// it to 2 and returns, and A's finally resets it to 0.
        /// </summary>
        internal static int runRequests = 0;

        private IRecorderEnvironment _recorderEnvironment = null;

        private IRecorderInfo RecorderInfo => _recorderEnvironment.RecorderInfo;

        private IMediaDb MediaDb => _recorderEnvironment.MediaDb;

        private IConfigurationLookupProvider ConfigProvider => _recorderEnvironment.ConfigurationLookupProvider;

        private IDeviceProvider DeviceProvider => _recorderEnvironment.DeviceProvider;

        /// <summary>
        /// Create a new CheckDeleteDeviceMediaCommandHandler with access to server environment internals.
        /// </summary>
        /// <param name="recorderEnvironment">The environment the handler is to execute in.</param>
        public CheckDeleteDeviceMediaCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            _recorderEnvironment = recorderEnvironment ?? throw new ArgumentNullException(nameof(recorderEnvironment));
        }

        /// <summary>
        /// Clone the instrance of CheckDeleteDeviceMediaCommandHandler class.
        /// </summary>
        /// <returns>Returns ICommandHandler instance.</returns>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Execute command to check for redundant tables in RDB.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <param name="state">Command state.</param>
        /// <param name="responseSink">Response sink to which the response is to be added.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Early returns add no response. The command, state and responseSink arguments are
            // never read.
            if (RecorderInfo.IsClosing)
            {
                return;
            }
            if (MediaDb.RepairInProgress())
            {
                return;
            }

            // A rejected call leaves its increment in place, but the active run's finally resets
            // the counter to 0 regardless.
            if (Interlocked.Increment(ref runRequests) > 1)
            {
                return;
            }
            try
            { 
                var trackIds = MediaDb.FindTrackIdsFromTables();
                if (trackIds.Length > 0)
                {
                    // A working copy of the ids. The switch removes every track with a recognized
                    // local, edge or Unknown origin, so only tracks matching no case reach the
                    // archive loop.
                    var list = new List<Guid>(trackIds);
                    foreach (var trackId in trackIds)
                    {
                        switch (ConfigProvider.QueryDeviceTrackOrigin(trackId))
                        {
                            case DeviceTrackOrigin.LocalDeviceDisabledEdge:
                            case DeviceTrackOrigin.LocalDeviceEnabled:
                            case DeviceTrackOrigin.LocalDeviceEnabledEdge:
                            case DeviceTrackOrigin.MovedDeviceEdge:
                                list.Remove(trackId);
                                break;
                            case DeviceTrackOrigin.Unknown:
                                // Deletes the table only when no device owns the track. It does so
                                // under that table's create-lock object, so table creation and
                                // deletion for the same id do not overlap. The track is dropped
                                // from archiving either way.
                                if (DeviceProvider.GetDeviceByTrackId(trackId) == null)
                                {
                                    lock (MediaDb.GetCreateTableLockObject(trackId.ToString()))
                                    {
                                        MediaDb.DeleteTableIncludingLockedData(trackId.ToString());
                                    }
                                }
                                list.Remove(trackId);
                                break;
                        }
                    }
                    foreach(var trackId in list)
                    {
                        try
                        {
                            // A MediaDbException for one track is ignored so the remaining tracks
                            // are still processed. Other exceptions escape after the finally block
                            // resets the counter.
                            MediaDb.CreateLocalArchive(trackId.ToString());
                        }
                        catch (MediaDbException)
                        {
                        }
                    }
                }
            }
            finally
            {
                Interlocked.Exchange(ref runRequests, 0);
            }
        }
    }
}
