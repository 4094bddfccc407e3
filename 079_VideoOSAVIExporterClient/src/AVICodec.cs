namespace VideoOS.AVIExporterClient
{
    /// <summary>
    /// Pairs a numeric codec identifier with its display text; both fields are public and mutable.
    /// </summary>
    public class AVICodec
    {
        public int Id;
        public string Description;

        /// <summary>
        /// The codec's compressor settings, as its configuration dialog gives them (null: the codec's defaults).
        /// </summary>
        public byte[] CompressorOptions;

        /// <summary>
        /// The codec's four-character code, which is its numeric identifier.
        /// </summary>
        public uint FourCC => (uint)Id;

        public AVICodec(int id, string description)
        {
            Id = id;
            Description = description;
        }
    }
}
