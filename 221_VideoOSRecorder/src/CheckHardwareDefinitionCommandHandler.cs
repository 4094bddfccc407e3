/*
 * Compares the MAC address stored in a hardware definition with the one read live from the device,
 * and acts on the difference. The public constructor plugs in the singleton helper, the recorder
 * logger and the static registration set. The internal constructor takes substitutes for these.
 * Execute checks the command and sink, and ExecuteInternal works under a lock on the hardware
 * object. Execute then adds exactly one response to the sink. An unreadable device MAC hands the
 * id to the retry callback. A different MAC flags the hardware as updating and sends the new MAC
 * to the server.
 */
using Microsoft.Extensions.Logging;
using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    internal sealed class CheckHardwareDefinitionCommandHandler : ICommandHandler
    {
        private IDeviceProvider deviceProvider;
        private IUpdateHardwareDefinitionHelper updateHardwareDefinitionHelper;
        private ILogger logger;
        /// <summary>
        /// Receives ids of hardware whose live MAC could not be read; the default adds them to
        /// CheckHardwareDefinitionRegistration's pending set, which a later timer pass turns back
        /// into commands.
        /// </summary>
        private Action<Guid> RegisterHardwareForCheck;

		public CheckHardwareDefinitionCommandHandler(IDeviceProvider deviceProvider)
            : this(deviceProvider, UpdateHardwareDefinitionHelper.Instance, Recorder.Instance.Logger, id => CheckHardwareDefinitionRegistration.RegisterHardwareForCheck(id))
        {
        }

        /// <summary>
        /// All four collaborators are required; any null throws ArgumentNullException before a
        /// field is set.
        /// </summary>
        internal CheckHardwareDefinitionCommandHandler(IDeviceProvider deviceProvider, IUpdateHardwareDefinitionHelper updateHardwareDefinitionHelper, ILogger logger, Action<Guid> registerHardwareForCheckAction)
        {
			if (deviceProvider == null)
				throw new ArgumentNullException("deviceProvider");
			if (updateHardwareDefinitionHelper == null)
				throw new ArgumentNullException("updateHardwareDefinitionHelper");
			if (logger == null)
				throw new ArgumentNullException("logger");
			if (registerHardwareForCheckAction == null)
				throw new ArgumentNullException("registerHardwareForCheckAction");

            this.deviceProvider = deviceProvider;
            this.updateHardwareDefinitionHelper = updateHardwareDefinitionHelper;
            this.logger = logger;
            RegisterHardwareForCheck = registerHardwareForCheckAction;
		}

        /// <summary>
        /// Returns this same instance, so every caller shares one handler; nothing per call is kept
        /// in fields.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// The state argument is not used; a wrong command type throws ArgumentException.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
			CheckHardwareDefinitionCommand checkHardwareDefinitionCommand = command as CheckHardwareDefinitionCommand;
			if (checkHardwareDefinitionCommand == null)
				throw new ArgumentException("Command/Command handler type mismatch", "command");
			if (responseSink == null)
				throw new ArgumentNullException("responseSink");

			ResponseBase response = ExecuteInternal(checkHardwareDefinitionCommand);
			responseSink.AddResponse(response);
		}

        private ResponseBase ExecuteInternal(CheckHardwareDefinitionCommand command)
        {
            logger.LogDebug("Processing CheckHardwareDefinitionCommand. HardwareId: {0}", command.HardwareId);

			// An unknown id gives FailResponse without registering a retry, unlike the
			// unreadable-MAC case below.
			IHardware hardware = deviceProvider.GetHardware(command.HardwareId);
			if (hardware == null)
			{
                logger.LogWarning("Hardware was null while processing CheckHardwareDefinitionCommand. HardwareId: {0}", command.HardwareId);
                return new FailResponse();
			}

            // The license handler locks the same hardware object, so a definition check and a
            // license check never interleave on one hardware.
            lock (hardware)
            {
                // Disabled or blocked hardware counts as success: nothing is compared and no retry
                // is registered.
                if (!hardware.Enabled)
                {
					logger.LogWarning("(CheckHardwareDefinitionCommand) Hardware is not enabled. HardwareId: {0}", command.HardwareId);
                    return new SuccessResponse();
                }

                if (hardware.Blocked)
                {
					logger.LogWarning("(CheckHardwareDefinitionCommand) Hardware is blocked. HardwareId: {0}", command.HardwareId);
                    return new SuccessResponse();
                }

                // Find mac address in hardware definition.
                string hardwareMacInDefinition = hardware.RetrieveDefinitionMacAddress();
                // An empty definition MAC is only logged; the comparison still runs, so any
                // readable device MAC will differ and start an update.
                if (hardwareMacInDefinition.Length == 0)
                {
					logger.LogWarning("(CheckHardwareDefinitionCommand) Could not get mac address from hardware definition while processing CheckHardwareDefinitionCommand. HardwareId: {0}", command.HardwareId);
                }

                // Find actual mac address.
                string hardwareMac = updateHardwareDefinitionHelper.GetHardwareMacAddress(hardware);
                if (hardwareMac.Length == 0)
                {
					logger.LogWarning("(CheckHardwareDefinitionCommand) Could not get hardware mac address. HardwareId: {0}", hardware.Id);

                    if (hardware.IsConnectionBroken)
                    {
						logger.LogWarning("(CheckHardwareDefinitionCommand) Could not get hardware mac address (hardware connection broken). HardwareId: {0}", command.HardwareId);
                    }
                    else
                    {
						logger.LogWarning("(CheckHardwareDefinitionCommand) Could not get hardware mac address. HardwareId: {0}", command.HardwareId);
                    }

                    // The id is queued for another pass before failing, so an unreachable device
                    // is tried again later.
                    RegisterHardwareForCheck(command.HardwareId);
                    return new FailResponse();
                }

                // Ordinal comparison is case-sensitive: "aa:bb" and "AA:BB" count as different and
                // would trigger an update.
                if (string.Equals(hardwareMac, hardwareMacInDefinition, StringComparison.Ordinal))
                {
                    // A match clears a flag that an earlier mismatch set, ending the updating
                    // state.
                    hardware.IsMacAddressUpdating = false;
                }
                else
                {
					logger.LogInformation("(CheckHardwareDefinitionCommand) Found new mac address for hardware. HardwareId: {0}; Previous MAC: {1}; New MAC: {2}", command.HardwareId, hardwareMacInDefinition, hardwareMac);
                    // The flag is set before the update is sent, so it is already visible while
                    // the server request is made.
                    hardware.IsMacAddressUpdating = true;
                    updateHardwareDefinitionHelper.SendUpdateHardwareReadOnlySettingsCommandToServer(hardware, hardwareMac);
                }
            }

            return new SuccessResponse();
        }
    }
}
