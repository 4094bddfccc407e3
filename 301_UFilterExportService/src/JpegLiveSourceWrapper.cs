/*
 * Wraps one camera's JPEGLiveSource and re-raises each live content event as OnJpegFrame with the
 * typed LiveContentEventArgs. Start always closes any running source and builds a new one at the
 * requested frame rate, so changing the rate means calling Start again.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Live;

namespace UFilterExportService
{
    public class JpegLiveSourceWrapper
    {
        public delegate void JpegFrameHandler(LiveContentEventArgs content);

        public event JpegFrameHandler OnJpegFrame;

        private JPEGLiveSource _jpegSource;
        private readonly Item _cameraItem;

        private bool Running { get; set; }

        public JpegLiveSourceWrapper(Item cameraItem)
        {
            _cameraItem = cameraItem;
        }

        public void Start(int framerate)
        {
            Close();
            InitJpegSource(framerate);
            Running = true;
        }

        public void Close()
        {
            // Does nothing unless a source exists and Start has run, so a second call returns at
            // once.
            if (_jpegSource == null || !Running) return;
            _jpegSource.LiveModeStart = false;
            _jpegSource.LiveContentEvent -= HandleFrame;
            _jpegSource.Close();
            Running = false;
        }

        private void HandleFrame(object sender, EventArgs args)
        {
            OnJpegFrame?.Invoke((LiveContentEventArgs)args);
        }

        private void InitJpegSource(int frameRate)
        {
            // LiveModeStart is set before Init, and the frame handler is attached after Init.
            _jpegSource = new JPEGLiveSource(_cameraItem)
            {
                Width = 0,
                Height = 0,
                FPS = frameRate,
                LiveModeStart = true
            };
            _jpegSource.Init();
            _jpegSource.LiveContentEvent += HandleFrame;
        }
    }
}
