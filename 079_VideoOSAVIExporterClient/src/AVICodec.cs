namespace VideoOS.AVIExporterClient
{
    /// <summary>
    /// Pairs a numeric codec identifier with its display text; both fields are public and mutable.
    /// </summary>
    public class AVICodec
    {
        public int Id;
        public string Description;

        public AVICodec(int id, string description)
        {
            Id = id;
            Description = description;
        }
    }
}
