using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Communicates information about a single command returned by an access control system.
    /// </summary>
    /// <seealso cref="AccessControlExternalCommandTypes"/>
    [DataContract(Namespace = "urn:example-vendor", Name = "AccessControlExternalCommand")]
    public class AccessControlExternalCommand : IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlExternalCommand"/> class.
        /// </summary>
        public AccessControlExternalCommand() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlExternalCommand"/> class.
        /// </summary>
        /// <param name="label">The label to be shown for this command.</param>
        /// <param name="command">The internal command to invoke. This is not exposed to the end user and can be anything.</param>
        /// <param name="type">The command type, either a built-in type in the  <see cref="AccessControlExternalCommandTypes"/> class, or an arbitrary string which must be recognized by the client through an external plugin.</param>
        public AccessControlExternalCommand(string label, string command, string type)
        {
            // Order is not set here and stays 0 unless assigned afterwards.
            Label = label;
            Command = command;
            Type = type;
        }

        /// <summary>
        /// Gets or sets the name of this command as displayed to the end user.
        /// </summary>
        [DataMember(Order = 1)]
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the internal command to invoke - the format of this command is internal to the access control system. This will not be shown to the end user.
        /// </summary>
        [DataMember(Order = 2)]
        public string Command { get; set; }

        /// <summary>
        /// Gets or sets the command type - either a built-in type in the  <see cref="AccessControlExternalCommandTypes"/> class, or an arbitrary string which must be recognized by the client through an external plugin.
        /// </summary>
        [DataMember(Order = 3)]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets an integer number indicating the order in which this command should appear when sorted with other commands.
        /// </summary>
        [DataMember(Order = 4)]
        public int Order { get; set; }

        #region IExtensibleDataObject

        /// <summary>
        /// Keeps unknown elements so a round trip does not lose fields added by newer senders.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }

    /// <summary>
    /// Contains constants for the types of commands supported by the Access Control plugins. These strings must match exactly what the plugin uses to recognize the command type.
    /// </summary>
    public class AccessControlExternalCommandTypes
    {
        /// <summary>
        /// Gets a constant indicating that the command is expected to open an HTML page in an external browser.
        /// </summary>
        public static readonly string OpenUrlInExternalBrowser = Plugin.ACExternalCommandTypes.OpenUrlInExternalBrowser;
    }
}
