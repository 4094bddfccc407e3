namespace VideoOS.Shared.ServerAPI.CommandService.Selector
{
    /// <summary>
    /// The command service that serves an operation.
    /// </summary>
    internal enum CommandServiceType
    {
        None,
        VmoCommandService,
        ApiGatewayCommandService,
        Experimental,
    }

    /// <summary>
    /// Tells, for one server version, which command service serves an operation (by its name).
    /// </summary>
    internal interface ICommandServiceMapping
    {
        CommandServiceType GetCommandServiceType(string serviceName);
    }
}
