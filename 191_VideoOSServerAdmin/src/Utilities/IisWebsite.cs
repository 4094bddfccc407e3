namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// A web site of IIS, as the setup pages list it.
    /// </summary>
    public class IisWebsite
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public IisWebsiteStatus Status { get; set; }
    }
}
