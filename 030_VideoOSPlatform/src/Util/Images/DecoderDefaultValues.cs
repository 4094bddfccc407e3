namespace VideoOS.Platform.Util.Images
{
    /// <summary>
    /// Default values used by image decoding.
    /// </summary>
    public static class DecoderDefaultValues
    {
        ///<summary>
        ///  Image will not be resacled and will be returned in the native resolution.
        ///</summary>
        public const int DoNotRescale = 0;
    }
}
