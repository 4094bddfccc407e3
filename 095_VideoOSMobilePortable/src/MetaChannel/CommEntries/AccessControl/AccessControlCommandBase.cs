namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// Command for Access Control, this is the base for the command structure - since any command must have a type and a label
    /// </summary>
    public class AccessControlCommandBase
    {
        /// <summary>
        /// The type of command
        /// </summary>
        public AccessControlCommandType CommandType { get; set; }

        /// <summary>
        /// The command preview name, example: 'Lock Door'
        /// </summary>
        public string Label { get; set; }
    }
}
