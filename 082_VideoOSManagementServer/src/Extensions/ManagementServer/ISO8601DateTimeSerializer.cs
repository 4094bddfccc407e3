namespace VideoOS.Management.Server.Extensions.ManagementServer
{
    /// <summary>
    /// The management server's ISO 8601 date and time serializer. ServerInformation and Role alias
    /// it and call none of its members in this version, so it holds none.
    /// </summary>
    internal static class ISO8601DateTimeSerializer
    {
    }
}
