// Stand-in for SharpDX.MediaFoundation (Media Foundation is Windows-only): a transform (encoder,
// resampler). No Media Foundation transform is installed here, so creating one fails as a COM class
// that is not registered does.
using System;
using System.Runtime.InteropServices;

namespace SharpDX.MediaFoundation
{
    public enum TMessageType
    {
        CommandFlush = 0,
        CommandDrain = 1,
        NotifyBeginStreaming = 0x10000000,
        NotifyEndStreaming = 0x10000001,
        NotifyEndOfStream = 0x10000002
    }

    [Flags]
    public enum TransformProcessOutputFlags
    {
        None = 0
    }

    [Flags]
    public enum TransformProcessOutputStatus
    {
        None = 0
    }

    [Flags]
    public enum MftInputStreamInformationFlags
    {
        None = 0,
        DoesNotAddRef = 0x100,
        HoldsBuffers = 0x80,
        ProcessesInPlace = 0x800
    }

    [Flags]
    public enum MftOutputStreamInformationFlags
    {
        None = 0,
        ProvidesSamples = 0x100
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TInputStreamInformation
    {
        public long HnsMaxLatency;
        public int DwFlags;
        public int CbSize;
        public int CbMaxLookahead;
        public int CbAlignment;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TOutputStreamInformation
    {
        public int DwFlags;
        public int CbSize;
        public int CbAlignment;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TOutputDataBuffer
    {
        public int DwStreamID;
        public IntPtr PSample;
        public int DwStatus;
        public IntPtr PEvents;
    }

    /// <summary>
    /// The Media Foundation results that callers test for.
    /// </summary>
    public static class ResultCode
    {
        public static readonly Result NotAccepting = new Result(unchecked((int)0xC00D36B5));
    }

    public class Transform : MediaAttributes
    {
        /// <summary>
        /// Throws: no transform of any class id is installed here.
        /// </summary>
        public Transform(Guid clsid)
        {
            throw new SharpDXException(unchecked((int)0x80040154), string.Format("Class not registered: the transform {0} is not installed", clsid));
        }

        public MediaType InputType { get; private set; }

        public MediaType OutputType { get; private set; }

        /// <summary>
        /// Throws, as no media type is offered: the transform is not installed.
        /// </summary>
        public void GetInputAvailableType(int inputStreamID, int typeIndex, out MediaType typeOut)
        {
            throw new SharpDXException(unchecked((int)0xC00D6D77), "No more media types");
        }

        public bool TryGetOutputAvailableType(int outputStreamID, int typeIndex, out MediaType typeOut)
        {
            typeOut = null;
            return false;
        }

        public void SetInputType(int inputStreamID, MediaType type, int flags) => InputType = type;

        public void SetOutputType(int outputStreamID, MediaType type, int flags) => OutputType = type;

        public void GetInputStreamInfo(int inputStreamID, out TInputStreamInformation streamInfo) => streamInfo = default(TInputStreamInformation);

        public void GetOutputStreamInfo(int outputStreamID, out TOutputStreamInformation streamInfo) => streamInfo = default(TOutputStreamInformation);

        public void ProcessMessage(TMessageType message, IntPtr param)
        {
        }

        public void ProcessInput(int inputStreamID, Sample sample, int flags)
        {
            throw new SharpDXException(unchecked((int)0xC00D36B4), "The transform has no media types set");
        }

        /// <summary>
        /// False: no output is ready.
        /// </summary>
        public bool ProcessOutput(TransformProcessOutputFlags flags, TOutputDataBuffer[] outputSamples, out TransformProcessOutputStatus status)
        {
            status = TransformProcessOutputStatus.None;
            return false;
        }
    }
}
