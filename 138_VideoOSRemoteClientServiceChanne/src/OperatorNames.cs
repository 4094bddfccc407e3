namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// This specific operator is used to match the 'deviceTypeName' property of a Message.
    /// </summary>
    public enum OperatorNameDeviceType
    {
        equals
    };

    /// <summary>
    /// This specific operator is used to match the 'given' string value with a 'Message Data Item Value', which value is filtered based on the associated 'Data Item Key'.
    /// </summary>
    public enum OperatorNameString
    {
        /// <summary>
        /// String operators; their names are sent to the server as operator names, so spelling and
        /// case must match.
        /// </summary>
        equals,
        startsWith,
        endsWith,
        like
    };

    /// <summary>
    /// This specific operator is used to match the 'configurationChangeName' property of a Message.
    /// </summary>
    public enum OperatorNameConfigChange
    {
        equals
    };
    
    /// <summary>
    /// This specific operator is used to match a Guid, which are associated with Devices, Views, Maps, Users, Roles, and Cameras.
    /// </summary>
    public enum OperatorNameGuid
    {
        equals
    };
}
