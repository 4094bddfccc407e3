namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// How many bytes exports may still take in the export folder, when the size is limited.
    /// </summary>
    public interface ISizeLimitation
    {
        bool Enabled { get; }

        long MaxSizeBytes { get; }
    }

    internal class SizeLimitation : ISizeLimitation
    {
        public bool Enabled { get; set; }

        public long MaxSizeBytes { get; set; }
    }
}
