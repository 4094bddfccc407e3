namespace VideoOS.Recorder
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// List of <see cref="UpdateDeviceCommand"/> instances.
    /// </summary>
    internal sealed class UpdateDeviceCommandList : List<UpdateDeviceCommand>
    {
        /// <summary>
        /// Returns the command associated with the given device id, or null if none found.
        /// </summary>
        /// <param name="deviceId">
        /// The device id to search for.
        /// </param>
        /// <returns>
        /// The command if found, or null.
        /// </returns>
        public UpdateDeviceCommand FindByDeviceId(Guid deviceId)
        {
            // Linear search that returns the first match. Merging keeps at most one command per
            // device id, but Add does not check for duplicates.
            foreach (UpdateDeviceCommand cmd in this)
            {
                if (cmd.DeviceId == deviceId)
                {
                    return cmd;
                }
            }

            return null;
        }
    }
}
