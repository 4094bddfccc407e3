namespace VideoOS.Platform
{
    /// <summary>
    /// Pixel format of a bitmap.
    /// </summary>
    public enum BitmapFormat
    {
        /// <summary>Unknown format.</summary>
        Unknown,
        /// <summary>24 bit RGB.</summary>
        RGB24,
        /// <summary>24 bit BGR.</summary>
        BGR24,
        /// <summary>32 bit RGB.</summary>
        RGB32,
        /// <summary>32 bit BGR.</summary>
        BGR32,
        /// <summary>Planar YCbCr 4:2:0.</summary>
        YCbCr420_Planar,
        /// <summary>Planar YCbCr 4:2:2.</summary>
        YCbCr422_Planar,
        /// <summary>Planar YCbCr 4:4:4.</summary>
        YCbCr444_Planar,
        /// <summary>RGB with alpha.</summary>
        RGBA,
        /// <summary>BGR with alpha.</summary>
        BGRA,
        /// <summary>Gray scale.</summary>
        Gray,
        // The decoded picture formats of the toolkit's images.
        BGRA_X,
        BGR_X,
        I420,
        NV12,
        RGB,
        CS_RGBA,
        X_RGB,
        YUY2,
        RGB16,
        // The picture formats of the toolkit's images that the SDK's playback bitmap reports.
        YUV_420,
        BYTE,
        ALPHA_CHANNEL,
        R_8G_8B,
        R_10G_10B_10,
        R_12G_12B_12,
        YUV_422,
        YUV_440,
        YUV_444,
        YUV_411,
        // The decoded picture formats that the client's plug-in host (240 DRARIVEL) reports for its
        // live and playback bitmaps.
        BGR,
        BGR10,
        BGRA10,
        BGRA10X22,
        P010,
        P016,
        Rgb555,
        Rgb565,
        Uyvy422,
        YCbCr420HwOpaque,
        Yuj420p,
        Yv12,
        Yv12Hw,
        _Yuv420p10,
    }
}
