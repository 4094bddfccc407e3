/*
 * Runs a Media Foundation transform through a CycleTaskMember. Callers enqueue byte arrays with
 * OnInputData. Each processing cycle feeds at most one queued array to the transform, then pulls
 * output and hands it to OnTransformedData. Subclasses supply the transform through
 * CreateTransform and can request a rebuild by setting NeedsTransformRecreation, which drains and
 * disposes the old transform first. The input queue is shared between callers and the processing
 * task under one lock.
 */
using System;
using System.Collections.Generic;

using SharpDX.MediaFoundation;

using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.VideoChannel.Encoding.SharpDX;

using AudioEncoderTypes = VideoOS.Mobile.VideoChannel.Encoding.SharpDX.AudioEncoderMf.AudioEncoderTypes;

namespace VideoOS.Mobile.VideoChannel.Encoding
{
    public abstract class TransformWrapper : VideoOS.Mobile.Portable.Interfaces.IControl, IDisposable
    {
        /// <summary>
        /// Used in StopAndWait
        /// </summary>
        public const int MaxTimeToWaitForStopMs = 10000;

        private readonly Queue<byte[]> _inputData = new Queue<byte[]>();
        private readonly object _inputDataLocker = new object();

        /// <summary>
        /// Starts true so the first processing cycle creates the transform. Setting it again makes
        /// a later cycle replace the transform.
        /// </summary>
        protected bool NeedsTransformRecreation { get; set; } = true;

        private Transform _transformMediaFoundation;
        private readonly CycleTaskMember _processingTask;
        private Sample _outputSample;
        private TOutputDataBuffer _outputBuffer;

        public Action<byte[]> OnTransformedData;

        protected TransformWrapper()
        {
            _processingTask = new CycleTaskMember(ProcessingMethod, OnProcessingStart, OnProcessingStop, 10);
        }

        protected abstract Transform CreateTransform();
        public void Start()
        {
            _processingTask.StartTask();
        }

        public void Stop()
        {
            _processingTask.SignalTaskToStop();
        }

        public void StopAndWait()
        {
            Stop();
            _processingTask.WaitTaskToStop(MaxTimeToWaitForStopMs, false);
        }

        public void OnInputData(byte[] data)
        {
            // The lock guards the queue against the processing task peeking and dequeuing at the
            // same time.
            lock (_inputDataLocker)
            {
                _inputData.Enqueue(data);
            }
        }

        private void RecreateTransform()
        {
            _transformMediaFoundation = CreateTransform();
            // Input start is signalled right after creation, before any ProcessInput call.
            _transformMediaFoundation.SignalInputDataStarting();
        }

        private void OnProcessingStart()
        {
            SampleExtensions.InitOutputMediaSample(out _outputSample, out _outputBuffer);
        }

        /// <summary>
        /// Order matters: end of input is signalled before the final output pull so the transform
        /// can release buffered data, and disposal comes last.
        /// </summary>
        private void OnProcessingStop()
        {
            // Signal EOF
            _transformMediaFoundation.SignalInputDataEnd();
            // Get all the remaining output blocks
            ProcessOutput();
            Disposing.DisposeMember(ref _transformMediaFoundation);
        }

        private void ProcessingMethod()
        {
            CheckIfTransformRecreationIsNeeded();

            ProcessInput(_transformMediaFoundation);
            ProcessOutput();
        }

        private void CheckIfTransformRecreationIsNeeded()
        {
            if (NeedsTransformRecreation)
            {
                NeedsTransformRecreation = false;
                if (_transformMediaFoundation != null)
                {
                    // The old transform is ended and drained through the stop path. Its remaining
                    // output therefore still reaches OnTransformedData before the new transform is
                    // created.
                    OnProcessingStop();
                }
                RecreateTransform();
            }
        }

        protected virtual void SetInputSampleProperties(Sample inputSample)
        {
        }

        private bool ProcessInput(Transform audioEncoder)
        {
            // Data is only peeked here and removed after a successful ProcessInput. A NotAccepting
            // rejection therefore leaves it at the head of the queue for the next cycle.
            var nextData = GetNextData();
            try
            {
                if (nextData != null)
                {
                    using (var mediaSample = SampleExtensions.GetMediaSample(nextData))
                    {
                        SetInputSampleProperties(mediaSample);
                        audioEncoder.ProcessInput(0, mediaSample, 0);
                    }
                }
            }
            catch (global::SharpDX.SharpDXException ex)
            {
                Portable.Log.Log.Exception(ex);
                // Any other SharpDX failure is logged and the data is still dequeued, so that
                // array is dropped rather than retried.
                if (ex.ResultCode == ResultCode.NotAccepting)
                {
                    // Transform is not accepting data yet -> do not dequeue data
                    nextData = null;
                }
            }

            if (nextData != null)
            {
                DequeueNextData();
            }
            return nextData != null;
        }

        private byte[] GetNextData()
        {
            lock (_inputDataLocker)
            {
                if (_inputData.Count > 0)
                {
                    return _inputData.Peek();
                }
            }
            return null;
        }

        private void DequeueNextData()
        {
            lock (_inputDataLocker)
            {
                if (_inputData.Count > 0)
                {
                    _inputData.Dequeue();
                }
            }
        }

        private void ProcessOutput()
        {
            _transformMediaFoundation.ProcessOutput(_outputBuffer, _outputSample, OnTransformedData);
        }

        #region Dispose
        private bool _disposed = false;

        ~TransformWrapper()
        {
            // Runs with disposing false from the finalizer, so StopAndWait and member disposal
            // do not run on the finalizer thread.
            Dispose(false);
        }
                
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Managed cleanup runs only on explicit Dispose. The task is stopped and
                    // waited for, up to MaxTimeToWaitForStopMs, before the output sample and
                    // transform are released.
                    StopAndWait();
                    Disposing.DisposeMember(ref _outputSample);
                    Disposing.DisposeMember(ref _transformMediaFoundation);
                }
                _disposed = true;
            }
        }
        #endregion
    }
}
