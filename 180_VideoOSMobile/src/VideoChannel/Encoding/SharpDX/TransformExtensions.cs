/*
 * Extension helpers for a Media Foundation transform used through SharpDX: listing the media types
 * a stream accepts or produces, sending streaming start and end messages, and pulling encoded
 * output. Both listing methods adapt a per-index query to GetAvailableTypeDelegate and hand it to
 * GetAvailableTypes, which asks for index 0, 1, 2 and onward until the query fails. After
 * SignalInputDataEnd, ProcessOutput can collect what the drain releases.
 */
using SharpDX;
using SharpDX.MediaFoundation;
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.VideoChannel.Encoding.SharpDX
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Get available input media types.
        /// </summary>
        /// <param name="transform">Transform object.</param>
        /// <param name="streamNumber">Stream number (zero-based).</param>
        /// <returns>Returns available input media types enumerable object.</returns>
        public static IEnumerable<MediaType> GetInputAvailableTypes(this Transform transform, int streamNumber)
        {
            // GetInputAvailableType throws instead of returning a status, so any exception becomes
            // false, which ends the enumeration at the first failing index.
            bool GetAvailableTypeDelegate(int typeIndex, out MediaType outMediaType)
            {
                outMediaType = null;
                try
                {
                    transform.GetInputAvailableType(streamNumber, typeIndex, out outMediaType);
                }
                catch (Exception)
                {
                }
                return outMediaType != null;
            }
            // Input types are logged under the "Input" label; output types pass null and are not
            // logged.
            return GetAvailableTypes(GetAvailableTypeDelegate, "Input");
        }

        /// <summary>
        /// Get geta available outpu media types.
        /// </summary>
        /// <param name="transform">Transform object.</param>
        /// <param name="streamNumber">Stream number (zero-based).</param>
        /// <returns>Returns available output media types enumerable object.</returns>
        public static IEnumerable<MediaType> GetOutputAvailableTypes(this Transform transform, int streamNumber)
        {
            bool GetAvailableTypeDelegate(int typeIndex, out MediaType outMediaType)
            {
                return transform.TryGetOutputAvailableType(streamNumber, typeIndex, out outMediaType);
            }
            return GetAvailableTypes(GetAvailableTypeDelegate, null);
        }


        public delegate bool GetAvailableTypeDelegate(int typeIndex, out MediaType outMediaType);

        public static IEnumerable<MediaType> GetAvailableTypes(GetAvailableTypeDelegate getter, string printNames)
        {
            // Types are collected eagerly into a list, so the returned sequence is complete and
            // can be enumerated again without querying the transform.
            List<MediaType> types = new List<MediaType>();
            // Enumeration ends at the first index the getter rejects; the Int32.MaxValue bound
            // does not otherwise limit it.
            for (int typeIndex = 0; typeIndex < Int32.MaxValue; typeIndex++) // MaxValue == no check
            {
                MediaType mediaType;
                if (!getter(typeIndex, out mediaType))
                {
                    break;
                }
                types.Add(mediaType);
            }

            if (!String.IsNullOrWhiteSpace(printNames))
            {
                MediaTypeHelper.PrintMediaTypes(types, $"{printNames} available media types");
            }
            return types;
        }

        /// <summary>
        /// Gets transform buffers requirement.
        /// </summary>
        /// <param name="transform">Transform object.</param>
        public static void GetBuffersRequirement(this Transform transform)
        {
            // Only stream 0 is examined in each direction.
            transform.GetOutputStreamInfo(0, out TOutputStreamInformation outputStreamInfo);
            var isProvidesSamples = EnumsHelper.IsSetIn(MftOutputStreamInformationFlags.ProvidesSamples, outputStreamInfo.DwFlags);

            transform.GetInputStreamInfo(0, out TInputStreamInformation inputStreamInfo);
            var isDoesNotAddRef = EnumsHelper.IsSetIn(MftInputStreamInformationFlags.DoesNotAddRef, inputStreamInfo.DwFlags);
            var isHoldsBuffers = EnumsHelper.IsSetIn(MftInputStreamInformationFlags.HoldsBuffers, inputStreamInfo.DwFlags);
            var isProcessesInPlace = EnumsHelper.IsSetIn(MftInputStreamInformationFlags.ProcessesInPlace, inputStreamInfo.DwFlags);
        }

        public static void SignalInputDataStarting(this Transform transform)
        {
            transform.ProcessMessage(TMessageType.NotifyBeginStreaming, IntPtr.Zero);
        }

        public static void SignalInputDataEnd(this Transform transform)
        {
            transform.ProcessMessage(TMessageType.NotifyEndOfStream, IntPtr.Zero);
            // End of stream is announced before the drain command, so the transform treats the
            // buffered input as final and emits all remaining output.
            transform.ProcessMessage(TMessageType.CommandDrain, IntPtr.Zero);
        }


        /// <summary>
        /// Helper method to loop for processing the output.
        /// </summary>
        /// <param name="audioEncoder">Transform object.</param>
        /// <param name="outputBuffer">Output data buffer.</param>
        /// <param name="outputSample">Output sample container.</param>
        /// <param name="onOutData">Callback for every output data.</param>
        public static void ProcessOutput(this Transform audioEncoder,
            TOutputDataBuffer outputBuffer, Sample outputSample, Action<byte[]> onOutData)
        {
            var moreAudioOutputDataAvailable = true;
            while (moreAudioOutputDataAvailable)
            {
                // The loop repeats until a call returns false, so one call of this helper collects
                // every output the transform has ready for the input fed so far.
                moreAudioOutputDataAvailable = audioEncoder.ProcessOutput(
                    TransformProcessOutputFlags.None, new[] { outputBuffer },
                    out TransformProcessOutputStatus transformProcessOutputStatus);
                if (moreAudioOutputDataAvailable)
                {
                    // outputSample must be the sample attached to outputBuffer, since the data is
                    // read from it and not from the buffer array. Empty buffers are skipped, and a
                    // null callback just discards the data.
                    for (var i = 0; i < outputSample.BufferCount; i++)
                    {
                        var outputData = outputSample.GetBufferByIndex(i).CopyData();
                        if (outputData.Length > 0)
                            onOutData?.Invoke(outputData);
                    }
                }
            }
        }
    }
}
