namespace VideoOS.Recorder
{
    using System;

    using VideoOS.Common.Integration.Command;

    /// <summary>
    /// Command for updating a specific hardware instance, and optionally add, remove and update the settings of its contained devices.
    /// </summary>
    /// <remarks>
    /// Use this command as a means of merging related updates on a hardware and its contained devices.
    /// </remarks>
    internal sealed class UpdateHardwareCommand : CommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHardwareCommand"/> class.
        /// </summary>
        /// <param name="hardwareId">
        /// The hardware id.
        /// </param>
        /// <param name="updateAction">Action to take during update.</param>
        public UpdateHardwareCommand(Guid hardwareId, UpdateAction updateAction)
        {
            // Every constructor starts with an empty device list, so AddDeviceUpdate and merges
            // never write into a list shared with another command.
            this.HardwareId = hardwareId;
            this.UpdateAction = updateAction;
            this.UpdateHardwareCredentials = false;
            this.UpdateHardwareState = false;
            this.ReloadDriver = false;
            this.DeviceUpdates = new UpdateDeviceCommandList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHardwareCommand"/> class.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="updateAction">Action to take during update.</param>
        /// <param name="updateHardwareState">Indicates whether to udpate device state.</param>
        public UpdateHardwareCommand(Guid hardwareId, UpdateAction updateAction, bool updateHardwareState)
        {
            this.HardwareId = hardwareId;
            this.UpdateAction = updateAction;
            this.UpdateHardwareState = updateHardwareState;
            this.UpdateHardwareCredentials = false;
            this.ReloadDriver = false;
            this.DeviceUpdates = new UpdateDeviceCommandList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHardwareCommand"/> class.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="updateAction">Action to take during update.</param>
        /// <param name="updateHardwareState">Indicates whether to update device state.</param>
        /// <param name="updateCredentials">If credentials should be updated.</param>
        /// <param name="reloadDriver">If driver should be reloaded.</param>
        public UpdateHardwareCommand(Guid hardwareId, UpdateAction updateAction, bool updateHardwareState, bool updateCredentials, bool reloadDriver)
        {
            this.HardwareId = hardwareId;
            this.UpdateAction = updateAction;
            this.UpdateHardwareState = updateHardwareState;
            this.UpdateHardwareCredentials = updateCredentials;
            this.ReloadDriver = reloadDriver;
            this.DeviceUpdates = new UpdateDeviceCommandList();
        }

        /// <summary>
        /// Gets the hardware id.
        /// </summary>
        public Guid HardwareId { get; private set; }

        /// <summary>
        /// Gets or sets the update action.
        /// </summary>
        public UpdateAction UpdateAction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hardware state should be updated.
        /// </summary>
        public bool UpdateHardwareState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hardware credentials should be updated.
        /// </summary>
        public bool UpdateHardwareCredentials { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether driver should be reloaded.
        /// </summary>
        public bool ReloadDriver { get; set; }

        /// <summary>
        /// Gets the device update commands.
        /// </summary>
        public UpdateDeviceCommandList DeviceUpdates { get; private set; }

        /// <summary>
        /// Adds a device update command for the specified device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="action">The action.</param>
        /// <returns>The created device update command.</returns>
        public UpdateDeviceCommand AddDeviceUpdate(Guid deviceId, UpdateAction action)
        {
            // Adds without checking for an existing command for this device, so calling it twice
            // for one id leaves two entries. FindByDeviceId then returns only the first one.
            UpdateDeviceCommand cmd = new UpdateDeviceCommand(deviceId, action);
            this.DeviceUpdates.Add(cmd);
            return cmd;
        }

        /// <summary>
        /// Merges the action of the specified command into this command's action.
        /// </summary>
        /// <remarks>
        /// This operation is not commutative, since it makes sense to say "<code>a.Merge(b)</code>", but not to
        /// say "<code>b.Merge(a)</code>" (In that form, the other command should be the merged one).
        /// Since merging is a flexible way to specify updates, sending a list of update commands for multiple devices
        /// is not uncommon: It could be for a list of cameras that have been moved to a new hardware, it could also
        /// be for users belonging to a group which have changed permissions.
        /// In cases with special needs, such as raising an event or sending notifications to a plugin, only the
        /// final requested action will take effect. For instance it makes no sense to update a device after it has
        /// been removed, aside from sending event notifications.
        /// </remarks>
        /// <param name="cmd">The command instance whos action is to be merged with this one.</param>
        /// <exception cref="ArgumentException">If hardware id's of the merging commands do not match.</exception>
        public void MergeWithCommand(UpdateHardwareCommand cmd)
        {
            if (this.HardwareId != cmd.HardwareId)
            {
                throw new ArgumentException("Cannot merge UpdateHardwareCommand instances with different hardware ids", "cmd");
            }

            // Arguments are in the opposite order to UpdateDeviceCommand.MergeWithCommand. That
            // matters only if precedence ties are broken by position.
            UpdateAction mergedAction = UpdateActionPrecedence.ResolveToHighestPrecedence(this.UpdateAction, cmd.UpdateAction);

            // for now we don't make any exceptions, but we use the highest precedence for the merged action
            this.UpdateAction = mergedAction;
            // Flags are OR-ed, so once any merged command asks for a driver reload, credential
            // update or state update, the merged command keeps asking for it.
            this.ReloadDriver |= cmd.ReloadDriver;
            this.UpdateHardwareCredentials |= cmd.UpdateHardwareCredentials;
            this.UpdateHardwareState |= cmd.UpdateHardwareState;

            // Merge the device commands into this command
            foreach (UpdateDeviceCommand commandToMerge in cmd.DeviceUpdates)
            {
                // Device commands are matched by device id only. An id with no match keeps its own
                // action, and an id present on both sides is merged with the precedence rule.
                UpdateDeviceCommand thisSideCommand = this.DeviceUpdates.FindByDeviceId(commandToMerge.DeviceId);

                // if this.DeviceUpdates already contains a match..
                if (thisSideCommand == null)
                {
                    // no match - just add the command to this collection
                    this.DeviceUpdates.Add(commandToMerge);
                }
                else
                {
                    // a match was found, merge the commands.
                    thisSideCommand.MergeWithCommand(commandToMerge);
                }
            }
        }
    }
}
