namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Defines static constants defining external command types
    /// </summary>
    public sealed class ACExternalCommandTypes
    {
        /// <summary>
        /// This external command type will make the Management Client open an external browser visiting the command location
        /// </summary>
        public static readonly string OpenUrlInExternalBrowser = "OpenUrlInExternalBrowser";
    }

    /// <summary>
    /// Defines a external command that may be executed by the Management client 
    /// </summary>
    public sealed class ACExternalCommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ACExternalCommand(string label, string command, string type, int order)
        {
            // Nothing is validated here. Type is not checked against ACExternalCommandTypes, and
            // equal Order values are accepted.
            Label = label;
            Command = command;
            Type = type;
            Order = order;
        }

        /// <summary>
        /// The label that will be displayed to the end-user
        /// </summary>
        public string Label { get; private set; }

        /// <summary>
        /// Specifying the command to be used when the external command is invoked.
        /// </summary>
        public string Command { get; private set; }

        /// <summary>
        /// Must match one of the defined types.
        /// Currently supported type:
        /// OpenUrlInExternalBrowser
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Order of the command within the list of external commands.
        /// </summary>
        public int Order { get; private set; }
    }

}
