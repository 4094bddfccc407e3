using System;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// Access Control system command
    /// </summary>
    public class AccessControlSystemCommand : AccessControlCommandBase
    {
        /// <summary>
        /// The Id of the Access COntrol system event that this command is associated with
        /// </summary>
        public Guid EventId { get; set; }

        /// <summary>
        /// The Source Id of the device that triggered the event in Access Control System
        /// </summary>
        public Guid TriggerSourceObjectId { get; set; }

        /// <summary>
        /// The generic id that defines an actionable command in the Access Control system
        /// </summary>
        public Guid KindId { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessControlSystemCommand(): base()
        {
            // set command type to systementCommand on initialization
            CommandType = AccessControlCommandType.SystemCommand;
        }
    }
}
