/*
 * Declares a COM interface, matched by its GUID, for setting a resampler's filter length and
 * channel matrix; PreserveSig makes each method return its HRESULT instead of throwing.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Mobile.VideoChannel.Muxing.MediaFoundation.Interfaces
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("E7E9984F-F09F-4da4-903F-6E2E0EFE56B5")]
    interface IWMResamplerProps
    {

        [PreserveSig]
        int SetHalfFilterLength([In] int outputQuality);

        [PreserveSig]
        int SetUserChannelMtx([In] float[] channelConversionMatrix);
    }
}
