namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// The available configuration change types that can be treated as criteria for computation via an expression for setting whether
    /// or not to send the associated message to the server. See the SCH documentation for the XPath that is applied to the message. 
    /// </summary>
    public enum ConfigChangeEnum
    {
        /// <summary>
        /// Configuration change kinds usable as match criteria for messages.
        /// </summary>
        Added,
        Deleted,
        Updated
    }
}
