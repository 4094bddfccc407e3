namespace VideoOS.Recorder
{
    using System;
    using System.Collections.Generic;

    using VideoOS.Common.Integration.Command;

    /// <summary>
    /// Command class for updating and starting a recording device.
    /// </summary>
    internal sealed class UpdateDeviceCommand : CommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateDeviceCommand"/> class.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="updateAction">Action to take during update.</param>
        public UpdateDeviceCommand(Guid deviceId, UpdateAction updateAction)
        {
            // The check is compiled only in DEBUG builds, so release builds accept any
            // UpdateAction value.
            DebugValidateUpdateAction(updateAction);

            this.DeviceId = deviceId;
            this.UpdateAction = updateAction;
            this.UpdateDeviceState = false;
            this.EdgePlaybackChanged = false;
            // Each command gets its own empty plugin list, so merging adds entries without
            // touching any list shared with another command.
            this.PluginUpdates = new List<Guid>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateDeviceCommand"/> class.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="updateAction">Action to take during update.</param>
        /// <param name="updateDeviceState">Indicates whether to update the state of the device.</param>
        public UpdateDeviceCommand(Guid deviceId, UpdateAction updateAction, bool updateDeviceState)
        {
            DebugValidateUpdateAction(updateAction);

            this.DeviceId = deviceId;
            this.UpdateAction = updateAction;
            this.UpdateDeviceState = updateDeviceState;
            this.EdgePlaybackChanged = false;
            this.PluginUpdates = new List<Guid>();
        }

        /// <summary>
        /// Gets the device id.
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Gets or sets update action.
        /// </summary>
        public UpdateAction UpdateAction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether device state should be updated.
        /// </summary>
        public bool UpdateDeviceState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether edge playback has been changed.
        /// </summary>
        public bool EdgePlaybackChanged { get; set; }

        /// <summary>
        /// Gets the list of plugin ids that should receive updates.
        /// </summary>
        public List<Guid> PluginUpdates { get; private set; }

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
        /// <exception cref="ArgumentException">If device id's of the merging commands do not match.</exception>
        public void MergeWithCommand(UpdateDeviceCommand cmd)
        {
            if (this.DeviceId != cmd.DeviceId)
            {
                throw new ArgumentException("Cannot merge UpdateDeviceCommands with different device ids", "cmd");
            }

            // The merged action is the one with the highest precedence, whichever command sent it.
            // When the two actions have equal precedence, the argument order may decide the
            // result.
            UpdateAction mergedAction = UpdateActionPrecedence.ResolveToHighestPrecedence(cmd.UpdateAction, this.UpdateAction);

            // for now we don't make any exceptions, but we use the highest precedence for the merged action
            this.UpdateAction = mergedAction;
            // The flags are OR-ed, so once one merged command asks for a state update the result
            // keeps asking for it. EdgePlaybackChanged is OR-ed in the same way.
            this.UpdateDeviceState |= cmd.UpdateDeviceState;
            this.EdgePlaybackChanged |= cmd.EdgePlaybackChanged;
            // Plugin ids are added without duplicates in first-seen order. For example, merging
            // [B, C] into [A, B] gives [A, B, C].
            foreach (var pluginId in cmd.PluginUpdates)
            {
                if (!this.PluginUpdates.Contains(pluginId))
                {
                    this.PluginUpdates.Add(pluginId);
                }
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugValidateUpdateAction(UpdateAction action)
        {
            switch (action)
            {
                case UpdateAction.NoAction:
                    break;
                case UpdateAction.Add:
                    break;
                case UpdateAction.Initialize:
                    break;
                case UpdateAction.Remove:
                    break;
                case UpdateAction.Update:
                    break;
            }
        }
    }
}
