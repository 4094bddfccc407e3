namespace VideoOS.Management.Server.Properties
{
    /// <summary>
    /// The server's VMO messages (VmoResources.VMO60470 ...): the same message table as the
    /// management client's (058), whose static members this class names.
    /// </summary>
    internal class VmoResources : VideoOS.Management.VmoClient.Properties.VmoResources
    {
    }
}
