/*
 * Declares the COM interfaces managed code uses to drive a Media Foundation MP4 write. They cover
 * attribute stores, with the media type and sample derived from them, and the memory buffers that
 * samples carry. They also cover a byte stream that a media sink writes into, and a sink writer
 * that takes samples and hands them to that sink. Instances come from the MFHelper functions.
 * Methods return void because interop turns each failed HRESULT into an exception, and an out
 * parameter stands for the native result pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Mobile.VideoChannel.MediaFoundation
{
    // Media Foundation COM interfaces (mfobjects.h, mfidl.h, mfreadwrite.h) as the MP4 muxer and
    // the media buffer helpers call them. COM binds methods by their place in the vtable, so every
    // method stands in the headers' order; methods nothing here calls take IntPtr arguments.

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("2cd2d921-c447-44a7-a13c-4adabfc247e3")]
    public interface IMFAttributes
    {
        /// <summary>
        /// Getter keys are passed as ref Guid, which the marshaller sends as a pointer to the GUID.
        /// </summary>
        void GetItem([In] ref Guid guidKey, IntPtr pValue);
        void GetItemType([In] ref Guid guidKey, out int pType);
        void CompareItem([In] ref Guid guidKey, IntPtr value, out bool pbResult);
        void Compare(IMFAttributes pTheirs, int matchType, out bool pbResult);
        /// <summary>
        /// The typed getters throw when the key is missing or holds another type, since the native
        /// error HRESULT becomes an exception.
        /// </summary>
        void GetUINT32([In] ref Guid guidKey, out uint punValue);
        void GetUINT64([In] ref Guid guidKey, out ulong punValue);
        void GetDouble([In] ref Guid guidKey, out double pfValue);
        void GetGUID([In] ref Guid guidKey, out Guid pguidValue);
        void GetStringLength([In] ref Guid guidKey, out uint pcchLength);
        void GetString([In] ref Guid guidKey, IntPtr pwszValue, uint cchBufSize, IntPtr pcchLength);
        void GetAllocatedString([In] ref Guid guidKey, out IntPtr ppwszValue, out uint pcchLength);
        void GetBlobSize([In] ref Guid guidKey, out uint pcbBlobSize);
        void GetBlob([In] ref Guid guidKey, IntPtr pBuf, uint cbBufSize, IntPtr pcbBlobSize);
        void GetAllocatedBlob([In] ref Guid guidKey, out IntPtr ppBuf, out uint pcbSize);
        void GetUnknown([In] ref Guid guidKey, [In] ref Guid riid, out IntPtr ppv);
        void SetItem([In] ref Guid guidKey, IntPtr value);
        void DeleteItem([In] ref Guid guidKey);
        void DeleteAllItems();
        /// <summary>
        /// Setters take the key by value with MarshalAs LPStruct, which also passes a pointer to a
        /// GUID. Callers can pass a static Guid field without ref.
        /// </summary>
        void SetUINT32([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, uint unValue);
        void SetUINT64([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, ulong unValue);
        void SetDouble([In] ref Guid guidKey, double fValue);
        void SetGUID([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, [In, MarshalAs(UnmanagedType.LPStruct)] Guid guidValue);
        /// <summary>
        /// The string is marshalled as a null-terminated UTF-16 string for the duration of the
        /// call.
        /// </summary>
        void SetString([In] ref Guid guidKey, [MarshalAs(UnmanagedType.LPWStr)] string wszValue);
        /// <summary>
        /// SizeParamIndex 2 tells the marshaller that cbBufSize, the third parameter, is the number
        /// of bytes of pBuf to pass, so the two must agree.
        /// </summary>
        void SetBlob([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] pBuf, uint cbBufSize);
        /// <summary>
        /// The object is passed as its IUnknown pointer.
        /// </summary>
        void SetUnknown([In] ref Guid guidKey, [MarshalAs(UnmanagedType.IUnknown)] object pUnknown);
        /// <summary>
        /// LockStore and UnlockStore must be paired.
        /// </summary>
        void LockStore();
        void UnlockStore();
        void GetCount(out uint pcItems);
        void GetItemByIndex(uint unIndex, out Guid pguidKey, IntPtr pValue);
        void CopyAllItems(IMFAttributes pDest);
    }

    /// <summary>
    /// In IUnknown-based interop a derived interface does not inherit its base's vtable slots.
    /// Every IMFAttributes method is therefore declared again with new, in the same order, before
    /// the media type's own methods. Removing or reordering one shifts every later slot.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("44ae0fa8-ea31-4109-8d2e-4cae4997c555")]
    public interface IMFMediaType : IMFAttributes
    {
        new void GetItem([In] ref Guid guidKey, IntPtr pValue);
        new void GetItemType([In] ref Guid guidKey, out int pType);
        new void CompareItem([In] ref Guid guidKey, IntPtr value, out bool pbResult);
        new void Compare(IMFAttributes pTheirs, int matchType, out bool pbResult);
        new void GetUINT32([In] ref Guid guidKey, out uint punValue);
        new void GetUINT64([In] ref Guid guidKey, out ulong punValue);
        new void GetDouble([In] ref Guid guidKey, out double pfValue);
        new void GetGUID([In] ref Guid guidKey, out Guid pguidValue);
        new void GetStringLength([In] ref Guid guidKey, out uint pcchLength);
        new void GetString([In] ref Guid guidKey, IntPtr pwszValue, uint cchBufSize, IntPtr pcchLength);
        new void GetAllocatedString([In] ref Guid guidKey, out IntPtr ppwszValue, out uint pcchLength);
        new void GetBlobSize([In] ref Guid guidKey, out uint pcbBlobSize);
        new void GetBlob([In] ref Guid guidKey, IntPtr pBuf, uint cbBufSize, IntPtr pcbBlobSize);
        new void GetAllocatedBlob([In] ref Guid guidKey, out IntPtr ppBuf, out uint pcbSize);
        new void GetUnknown([In] ref Guid guidKey, [In] ref Guid riid, out IntPtr ppv);
        new void SetItem([In] ref Guid guidKey, IntPtr value);
        new void DeleteItem([In] ref Guid guidKey);
        new void DeleteAllItems();
        new void SetUINT32([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, uint unValue);
        new void SetUINT64([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, ulong unValue);
        new void SetDouble([In] ref Guid guidKey, double fValue);
        new void SetGUID([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, [In, MarshalAs(UnmanagedType.LPStruct)] Guid guidValue);
        new void SetString([In] ref Guid guidKey, [MarshalAs(UnmanagedType.LPWStr)] string wszValue);
        new void SetBlob([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] pBuf, uint cbBufSize);
        new void SetUnknown([In] ref Guid guidKey, [MarshalAs(UnmanagedType.IUnknown)] object pUnknown);
        new void LockStore();
        new void UnlockStore();
        new void GetCount(out uint pcItems);
        new void GetItemByIndex(uint unIndex, out Guid pguidKey, IntPtr pValue);
        new void CopyAllItems(IMFAttributes pDest);

        /// <summary>
        /// The media type's own methods start after the 30 inherited slots.
        /// </summary>
        void GetMajorType(out Guid pguidMajorType);
        void IsCompressedFormat(out bool pfCompressed);
        void IsEqual(IMFMediaType pIMediaType, out int pdwFlags);
        /// <summary>
        /// The representation methods take their GUID by value rather than by pointer.
        /// </summary>
        void GetRepresentation(Guid guidRepresentation, out IntPtr ppvRepresentation);
        void FreeRepresentation(Guid guidRepresentation, IntPtr pvRepresentation);
    }

    /// <summary>
    /// Repeats the 30 attribute methods for the same vtable reason before its own sample methods.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("c40a00f2-b93a-4d80-ae8c-5a1c634f58e4")]
    public interface IMFSample : IMFAttributes
    {
        new void GetItem([In] ref Guid guidKey, IntPtr pValue);
        new void GetItemType([In] ref Guid guidKey, out int pType);
        new void CompareItem([In] ref Guid guidKey, IntPtr value, out bool pbResult);
        new void Compare(IMFAttributes pTheirs, int matchType, out bool pbResult);
        new void GetUINT32([In] ref Guid guidKey, out uint punValue);
        new void GetUINT64([In] ref Guid guidKey, out ulong punValue);
        new void GetDouble([In] ref Guid guidKey, out double pfValue);
        new void GetGUID([In] ref Guid guidKey, out Guid pguidValue);
        new void GetStringLength([In] ref Guid guidKey, out uint pcchLength);
        new void GetString([In] ref Guid guidKey, IntPtr pwszValue, uint cchBufSize, IntPtr pcchLength);
        new void GetAllocatedString([In] ref Guid guidKey, out IntPtr ppwszValue, out uint pcchLength);
        new void GetBlobSize([In] ref Guid guidKey, out uint pcbBlobSize);
        new void GetBlob([In] ref Guid guidKey, IntPtr pBuf, uint cbBufSize, IntPtr pcbBlobSize);
        new void GetAllocatedBlob([In] ref Guid guidKey, out IntPtr ppBuf, out uint pcbSize);
        new void GetUnknown([In] ref Guid guidKey, [In] ref Guid riid, out IntPtr ppv);
        new void SetItem([In] ref Guid guidKey, IntPtr value);
        new void DeleteItem([In] ref Guid guidKey);
        new void DeleteAllItems();
        new void SetUINT32([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, uint unValue);
        new void SetUINT64([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, ulong unValue);
        new void SetDouble([In] ref Guid guidKey, double fValue);
        new void SetGUID([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, [In, MarshalAs(UnmanagedType.LPStruct)] Guid guidValue);
        new void SetString([In] ref Guid guidKey, [MarshalAs(UnmanagedType.LPWStr)] string wszValue);
        new void SetBlob([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidKey, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] pBuf, uint cbBufSize);
        new void SetUnknown([In] ref Guid guidKey, [MarshalAs(UnmanagedType.IUnknown)] object pUnknown);
        new void LockStore();
        new void UnlockStore();
        new void GetCount(out uint pcItems);
        new void GetItemByIndex(uint unIndex, out Guid pguidKey, IntPtr pValue);
        new void CopyAllItems(IMFAttributes pDest);

        void GetSampleFlags(out uint pdwSampleFlags);
        void SetSampleFlags(uint dwSampleFlags);
        /// <summary>
        /// Sample time and duration are in 100 ns units. A 40 ms frame has duration 400000, and the
        /// frame after one at time 0 starts at 400000.
        /// </summary>
        void GetSampleTime(out ulong phnsSampleTime);
        void SetSampleTime(ulong hnsSampleTime);
        void GetSampleDuration(out ulong phnsSampleDuration);
        void SetSampleDuration(ulong hnsSampleDuration);
        void GetBufferCount(out uint pdwBufferCount);
        void GetBufferByIndex(uint dwIndex, out IMFMediaBuffer ppBuffer);
        void ConvertToContiguousBuffer(out IMFMediaBuffer ppBuffer);
        /// <summary>
        /// AddBuffer appends to the sample's buffer list. GetTotalLength sums the current lengths
        /// of all buffers, and ConvertToContiguousBuffer joins several buffers into one.
        /// </summary>
        void AddBuffer(IMFMediaBuffer pBuffer);
        void RemoveBufferByIndex(uint dwIndex);
        void RemoveAllBuffers();
        void GetTotalLength(out uint pcbTotalLength);
        void CopyToBuffer(IMFMediaBuffer pBuffer);
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("045FA593-8799-42b8-BC8D-8968C6453507")]
    public interface IMFMediaBuffer
    {
        /// <summary>
        /// Lock returns a pointer to the buffer memory along with its max and current lengths. The
        /// pointer is valid only until Unlock, and every successful Lock needs one Unlock.
        /// </summary>
        void Lock(out IntPtr ppbBuffer, out uint pcbMaxLength, out uint pcbCurrentLength);
        void Unlock();
        void GetCurrentLength(out uint pcbCurrentLength);
        /// <summary>
        /// The current length must not exceed the max length. Data written through Lock is not
        /// counted until this is set.
        /// </summary>
        void SetCurrentLength(uint cbCurrentLength);
        void GetMaxLength(out uint pcbMaxLength);
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("ad4c1b00-4bf7-422f-9175-756693d9130d")]
    public interface IMFByteStream
    {
        /// <summary>
        /// Positions and lengths are byte counts held as ulong.
        /// </summary>
        void GetCapabilities(out uint pdwCapabilities);
        void GetLength(out ulong pqwLength);
        void SetLength(ulong qwLength);
        void GetCurrentPosition(out ulong pqwPosition);
        void SetCurrentPosition(ulong qwPosition);
        void IsEndOfStream(out bool pfEndOfStream);
        void Read(IntPtr pb, uint cb, out uint pcbRead);
        void BeginRead(IntPtr pb, uint cb, IntPtr pCallback, IntPtr punkState);
        void EndRead(IntPtr pResult, out uint pcbRead);
        void Write(IntPtr pb, uint cb, out uint pcbWritten);
        void BeginWrite(IntPtr pb, uint cb, IntPtr pCallback, IntPtr punkState);
        void EndWrite(IntPtr pResult, out uint pcbWritten);
        /// <summary>
        /// seekOrigin 0 seeks from the start and 1 from the current position. The position reached
        /// comes back in pqwCurrentPosition.
        /// </summary>
        void Seek(int seekOrigin, long llSeekOffset, uint dwSeekFlags, out ulong pqwCurrentPosition);
        void Flush();
        void Close();
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("6ef2a660-47c0-4666-b13d-cbb717f2fa2c")]
    public interface IMFMediaSink
    {
        void GetCharacteristics(out uint pdwCharacteristics);
        /// <summary>
        /// Stream sinks and the presentation clock are passed as raw IntPtr, so anything returned
        /// through them is an unmanaged interface pointer the caller must release.
        /// </summary>
        void AddStreamSink(uint dwStreamSinkIdentifier, IMFMediaType pMediaType, out IntPtr ppStreamSink);
        void RemoveStreamSink(uint dwStreamSinkIdentifier);
        void GetStreamSinkCount(out uint pcStreamSinkCount);
        void GetStreamSinkByIndex(uint dwIndex, out IntPtr ppStreamSink);
        void GetStreamSinkById(uint dwStreamSinkIdentifier, out IntPtr ppStreamSink);
        void SetPresentationClock(IntPtr pPresentationClock);
        void GetPresentationClock(out IntPtr ppPresentationClock);
        /// <summary>
        /// After Shutdown, further calls on the sink fail.
        /// </summary>
        void Shutdown();
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("3137f1cd-fe5e-4805-a5d8-fb477448cb3d")]
    public interface IMFSinkWriter
    {
        /// <summary>
        /// The call order is AddStream for each output type, then SetInputMediaType and
        /// BeginWriting. After that comes WriteSample for each sample, and DoFinalize last to
        /// complete the file. Calls made out of order fail with an exception.
        /// </summary>
        void AddStream(IMFMediaType pTargetMediaType, out uint pdwStreamIndex);
        void SetInputMediaType(uint dwStreamIndex, IMFMediaType pInputMediaType, IMFAttributes pEncodingParameters);
        void BeginWriting();
        void WriteSample(uint dwStreamIndex, IMFSample pSample);
        /// <summary>
        /// The timestamp is in 100 ns units and marks a gap with no sample on that stream.
        /// </summary>
        void SendStreamTick(uint dwStreamIndex, long llTimestamp);
        void PlaceMarker(uint dwStreamIndex, IntPtr pvContext);
        void NotifyEndOfSegment(uint dwStreamIndex);
        void Flush(uint dwStreamIndex);
        /// <summary>IMFSinkWriter::Finalize (a name C# keeps for destructors).</summary>
        void DoFinalize();
        void GetServiceForStream(uint dwStreamIndex, [In] ref Guid guidService, [In] ref Guid riid, out IntPtr ppvObject);
        void GetStatistics(uint dwStreamIndex, IntPtr pStats);
    }

    /// <summary>
    /// Only two values of the native enum are declared. Their numbers match the native ones, so a
    /// value can be stored directly as a UINT32 attribute.
    /// </summary>
    public enum MFVideoInterlaceMode
    {
        MFVideoInterlace_Unknown = 0,
        MFVideoInterlace_Progressive = 2,
    }
}
