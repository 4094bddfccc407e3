namespace VideoOS.Utilities.AviManager
{
    /// <summary>
    /// Summary description for AviCodec.
    /// </summary>
    public interface IAviCodec
    {
        /// <summary>
        /// Codec type.
        /// </summary>
        int Type { get; }

        /// <summary>
        /// Codec handler.
        /// </summary>
        int Handler { get; }

    }


}
