using System;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// A request to the Alarm Directory to forward a plugin command
    /// </summary>
    [Serializable]
    public class PlugInCommand
    {
        /// <summary>
        /// The object being sent as the request
        /// </summary>
        public object command;

        /// <summary>
        /// ItemId required for the command
        /// </summary>
        public Guid itemID;

        /// <summary>
        /// The command object travels as is, so it must be serializable.
        /// </summary>
        public PlugInCommand(Guid itemID, object command)
        {
            this.command = command;
            this.itemID = itemID;
        }
    }
}
