namespace VideoOS.Platform
{
    /// <summary>
    /// Color space of a bitmap.
    /// </summary>
    public enum BitmapColorSpace
    {
        /// <summary>No color space applies.</summary>
        NotApplicable,
        /// <summary>YCbCr as defined by JFIF.</summary>
        YCbCr_JFIF,
        /// <summary>YCbCr as defined by Rec. BT.601.</summary>
        YCbCr_RecBT601,
        /// <summary>YCbCr using the full range.</summary>
        YCbCr_FullRange,
        // The colour spaces of the toolkit's decoded images.
        BT601,
        BT709,
        JPEG,
        BT709FullRange,
        // The plane details of the toolkit's images that the SDK's playback bitmap reports.
        ALPHA_CHANNEL,
        PRIMARY,
        SECONDARY,
        LEFT,
        // The colour spaces that the client's plug-in host (240 DRARIVEL) reports for its live and
        // playback bitmaps.
        Undefined,
        Normal,
        Rgb,
        Lower_Bt709Tv,
        Full_Bt709Tv,
        Yuv2020PQ,
        Yuv2020HLG,
    }
}
