using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Media;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// The live previews of the devices that the devices and recorders screens select: a DevicePreviewPanel per
    /// camera, laid out in a grid and each fed with its camera's frames from the live stream. A click on a preview
    /// raises PreviewClicked with that preview as sender (its Tag is the device id).
    /// </summary>
    public class PreviewPanel : Panel
    {
        private readonly List<DevicePreviewPanel> _previews = new List<DevicePreviewPanel>();
        private LiveStream _liveStream;
        private bool _useRecStreams;

        public PreviewPanel()
        {
        }

        public PreviewPanel(IContainer container)
        {
            container.Add(this);
        }

        public event EventHandler PreviewClicked;

        /// <summary>
        /// Whether the previews stream the recording streams instead of the live ones; a change registers the
        /// shown devices again.
        /// </summary>
        public bool UseRecStreams
        {
            get { return _useRecStreams; }
            set
            {
                _useRecStreams = value;
                foreach (DevicePreviewPanel preview in _previews)
                    Register(preview);
            }
        }

        public void Init(ConfigurationManager configurationManager, LiveStream liveStream, string name)
        {
            _liveStream = liveStream;
            _liveStream.DataReceivedUI += LiveStream_DataReceivedUI;
        }

        public void Deinitialize()
        {
            Clear();
            if (_liveStream != null)
                _liveStream.DataReceivedUI -= LiveStream_DataReceivedUI;
            _liveStream = null;
        }

        /// <summary>
        /// Shows a preview for each camera of the devices (with camerasOnly, other devices get none).
        /// </summary>
        public void SetDevices(Device[] devices, bool camerasOnly)
        {
            Clear();
            if (devices == null)
                return;
            foreach (Device device in devices)
            {
                bool isCamera = device.Hwid.Type == DeviceTypeEnum.Camera;
                if (camerasOnly && !isCamera)
                    continue;
                var preview = new DevicePreviewPanel(device) { Tag = device.ID };
                preview.Click += (sender, e) => PreviewClicked?.Invoke(sender, e);
                _previews.Add(preview);
                Controls.Add(preview);
                if (isCamera)
                    Register(preview);
            }
            LayoutPreviews();
        }

        public void Clear()
        {
            foreach (DevicePreviewPanel preview in _previews)
            {
                if (preview.RegistrationId != Guid.Empty)
                    _liveStream?.Unregister(preview.RegistrationId);
                preview.Dispose();
            }
            _previews.Clear();
            Controls.Clear();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LayoutPreviews();
        }

        private void Register(DevicePreviewPanel preview)
        {
            if (_liveStream == null)
                return;
            if (preview.RegistrationId != Guid.Empty)
                _liveStream.Unregister(preview.RegistrationId);
            preview.RegistrationId = _liveStream.Register(LiveStreamRegistration.GetCameraRegistrationMaxFps(preview.Device, true, preview.Width, preview.Height, _useRecStreams));
        }

        /// <summary>
        /// The previews fill the panel in the fewest columns that keep them in rows of equal count.
        /// </summary>
        private void LayoutPreviews()
        {
            if (_previews.Count == 0)
                return;
            int columns = (int)Math.Ceiling(Math.Sqrt(_previews.Count));
            int rows = (_previews.Count + columns - 1) / columns;
            Size size = new Size(ClientSize.Width / columns, ClientSize.Height / rows);
            for (int i = 0; i < _previews.Count; i++)
                _previews[i].Bounds = new Rectangle(i % columns * size.Width, i / columns * size.Height, size.Width, size.Height);
        }

        private void LiveStream_DataReceivedUI(object sender, LiveStreamEventArgs e)
        {
            LiveStreamMediaEventArgs media = e as LiveStreamMediaEventArgs;
            if (media == null || media.Image == null)
                return;
            foreach (DevicePreviewPanel preview in _previews)
            {
                if (preview.Device.ID == media.DeviceID)
                    preview.SetImage(media.Image);
            }
        }
    }

    /// <summary>
    /// The live preview of one device: its latest frame with the device's name; it holds one reference to the
    /// frame that it shows.
    /// </summary>
    public class DevicePreviewPanel : PictureBox
    {
        private IBitmapWrapper _image;

        public DevicePreviewPanel(Device device)
        {
            Device = device;
            SizeMode = PictureBoxSizeMode.Zoom;
            BorderStyle = BorderStyle.FixedSingle;
        }

        public Device Device { get; }

        public Guid RegistrationId { get; set; }

        public void SetImage(IBitmapWrapper image)
        {
            Image = (Image)image.InternalBitmap;
            image.IncrementReferenceCount();
            _image?.DecrementReferenceCount();
            _image = image;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            TextRenderer.DrawText(pe.Graphics, Device.Name, Font, new Point(2, 2), ForeColor);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Image = null;
                _image?.DecrementReferenceCount();
                _image = null;
            }
            base.Dispose(disposing);
        }
    }
}
