/*
 * An image viewer control that satisfies the abstract ImageViewerWpfControlInternal surface
 * without doing any work, so a viewer pane can show something when no real viewer logic is
 * attached. Every overridden property just stores what it is given, every overridden method has an
 * empty body, and every overridden event starts with an empty handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Used internally for displaying something in the image viewer pane even if the plugin is not running and inside
    /// the Configuration Application.
    /// </summary>
	internal partial class DummyImageViewerWpfControlInternal : ImageViewerWpfControlInternal
	{
        /// <summary>
        /// Create a dummy user control to use when no logic should be attached to the control
        /// </summary>
        /// <param name="windowInformation">Runtime information about window state</param>
        public DummyImageViewerWpfControlInternal(WindowInformation windowInformation)
            : base(windowInformation)
		{
			// Loads the XAML-defined content of this partial class; without it the control would
			// have no visual tree to display.
			InitializeComponent();
		}

        /// <summary>
        /// Like the other overridden properties below, this is a plain auto-property: setting it
        /// changes nothing on screen and reading it returns the last value set.
        /// </summary>
        public override bool EnableBrowseMode { get; set; }

        public override bool EnableSetupMode { get; set; }

        public override bool EnableMouseControlledPtz { get; set; }

        public override bool Selected { get; set; }

        public override bool Hidden { get; set; }

        public override bool Maximized { get; set; }

        public override FQID CameraFQID { get; set; }

        public override bool ShowImageViewer { get; set; }

        public override string InfoText { get; set; }

        /// <summary>
        /// This and the following overrides have empty bodies, so callers can call them in any
        /// order, as often as they like, with no effect.
        /// </summary>
        public override void ClearOverlay(int id)
        {
        }

        public override void Close()
        {
        }

        public override void Connect()
        {
        }

        public override void Disconnect()
        {
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Ignores every argument, so no overlay bitmap is ever drawn.
        /// </summary>
        public override void SetOverlay(System.Drawing.Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, double absolutePositionX, double absolutePositionY)
        {
        }

        public override void StartBrowse()
        {
        }

        public override void StartLive()
        {
        }

        public override void StartSetup()
        {
        }

        public override void UpdateStates()
        {
        }

		/// <summary>
		/// Each event starts with an empty lambda, so the delegate is not null and invoking it
		/// needs no null check.
		/// </summary>
		public override event System.EventHandler<ImageOrPaintInfoChangedEventArgs> ImageOrPaintInfoChanged = (a, b) => { };

		public override event System.EventHandler<ConnectResponseEventArgs> ConnectResponseReceived = (a, b) => { };

		public override event System.EventHandler<ImageDisplayedEventArgs> ImageDisplayed = (a, b) => { };

        public override event System.EventHandler<RecordedImageReceivedEventArgs> RecordedImageReceived = (a, b) => { };

		public override event System.EventHandler<LiveStreamInformationReceivedEventArgs> LiveStreamInformationReceived = (a, b) => { };
    }
}
