/*
 * Merges the settings XML of one hardware into its configuration, writes the resulting changes to
 * the database and pushes them to every recorder service of that hardware's recorder. The lookup,
 * merge, write and push all run under the write lock of the configuration data set cache. The lock
 * is released in finally on every path, including the early return for unknown hardware and any
 * exception. Unknown hardware gets a fail response and a logged warning; every other completed run
 * is answered with success.
 */
using System;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// A recording server reports the read-only settings (and the MAC address) that it read from a
    /// hardware's driver: they are merged into the hardware's settings, the changes written and
    /// sent on to the hardware's recording server.
    /// </summary>
    internal sealed class UpdateHardwareReadOnlySettingsCommandHandler : ICommandHandler
    {
        private readonly Server _server;

        public UpdateHardwareReadOnlySettingsCommandHandler(Server server)
        {
            _server = server ?? throw new ArgumentNullException(nameof(server));
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            UpdateHardwareReadOnlySettingsCommand cmd = command as UpdateHardwareReadOnlySettingsCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            // Held across the whole read, merge, write and push sequence. An exception not caught
            // below leaves the method after finally releases the lock, and no response is added.
            _server.Data.ConfigurationDataSetCacheLock.EnterWriteLock();
            try
            {
                // The manager loads its data set from the server's data, and disposing it at the
                // end of using also happens on the early return.
                using (ConfigurationManager configurationManager = new ConfigurationManager(new ConfigurationDataSetLoader(_server.Data)))
                {
                    IPHardware hardware = configurationManager.FindHardwareByHardwareId(cmd.HardwareId);
                    if (hardware == null)
                    {
                        _server.Logger.LogWarning("Read-only settings for unknown hardware {HardwareId}.", cmd.HardwareId);
                        responseSink.AddResponse(new FailResponse());
                        // The return still runs the using disposal and the finally that exits the
                        // lock, and it skips the success response.
                        return;
                    }

                    // Update mode loads the reported values over the existing settings, and the
                    // rows this alters show up as changes in the manager's data set.
                    hardware.Settings.LoadXml(cmd.UpdatedSettingsXml, SettingsLoadMethod.Update);
                    ConfigurationDataSet changes = configurationManager.Dataset.GetChanges();
                    // When the merge altered nothing, GetChanges gives null, so there is no
                    // database write and no push, but success is still answered.
                    if (changes != null)
                    {
                        _server.Data.WriteConfigurationDataSetChangesToDatabase(changes, callContextInfo);
                        // One recorder id can map to several recorder services, and each is sent a
                        // new DTO built over the same change set.
                        foreach (Guid recorderServiceId in _server.RecorderCommManager.QueryRecorderServiceIds(hardware.IDRecorder))
                        {
                            try
                            {
                                // Only RecorderNotFoundException is swallowed, so a service that
                                // is not connected does not stop the push to the rest. Any other
                                // exception ends the method without a response.
                                _server.RecorderCommManager.UpdateSystemConfigurationAsync(recorderServiceId, new SystemConfigurationDto(changes), callContextInfo);
                            }
                            catch (RecorderNotFoundException)
                            {
                                // A recorder that is not connected reads the configuration when it connects.
                            }
                        }
                    }
                }
            }
            finally
            {
                _server.Data.ConfigurationDataSetCacheLock.ExitWriteLock();
            }

            responseSink.AddResponse(new SuccessResponse());
        }
    }
}
