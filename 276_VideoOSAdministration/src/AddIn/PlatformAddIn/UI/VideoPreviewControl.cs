using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Admin;
using VideoOS.Administration.AddIn.PlatformAddIn.UI;
using VideoOS.Common.Media;

namespace VideoOS.Administration.AddIn.PlatformAddIn.UI
{
    /// <summary>
    /// Extension of PauseVideoControl typically used for little video previews (to used instead of VideoOS.Platform.UI.ImageViewerWpfWindowsForms.
    /// For bigger viewers number of frames reported (Blue) is out by some small amount.
    /// </summary>
    public class VideoPreviewControl : PauseVideoControl
    {
        /// <summary>
        /// Occurs when the preview is clicked
        /// </summary>
        public event EventHandler PreviewClicked;

        /// <summary>
        /// Allows the caller to register for events when a frame is received.
        /// </summary>
        public event FrameReceivedHandler FrameReceivedHandler;

        private ISimpleVideoAnalysis videoAnalysis = MediaProcessingFactory.Instance.CreateSimpleVideoAnalysis();
        private IBitmapWrapper bitmapWrapper;
        private string _text;
        protected VideoOS.Administration.Client.LiveStream _liveStream;
        protected VideoOS.Common.Integration.Configuration.Device _device;
        /// <summary>
        /// Hides the base field. It holds the last received frame, while the base image carries the
        /// busy animation.
        /// </summary>
        private Image _image;
        private Font _font = new Font("Arial", 12);

        private bool _resetImage;
        private VideoSize _videoSize;

        private IContainer components;

        /// <summary>
        /// Gets or sets the color shown when some error occurred.
        /// Default color is black.
        /// </summary>
        public Color ResetColor { get; set; }

        /// <summary>
        /// An error message to be shown in place of the image on the preview window.
        /// </summary>
        public string ErrorText { get; set; }

        /// <summary>
        /// Gets or sets the Image to be shown in place of the image on the preview window.
        /// If set to null (default) the preview window with contain live or playback video
        /// </summary>
        public Image Image 
        {
            get
            {
                // A received frame takes precedence; until one arrives the animation image is
                // returned. Setting always goes to the base and stops the animation.
                if (_image == null)
                    return base.Image;
                else
                    return _image;
            }
            set
            {
                base.Image = value;
            }
        }
        
        [ExcludeFromCodeCoverage]
        public VideoPreviewControl()
        {
            InitializeComponent();
            ResetColor = Color.Black;
            Click += new EventHandler(Preview_Click);
        }

        public virtual void DriverEvents(object sender, VideoOS.Administration.Client.LiveStreamEventArgs e)
        {
            VideoOS.Administration.Client.LiveStreamMediaEventArgs eImageEvent = e as VideoOS.Administration.Client.LiveStreamMediaEventArgs;
            if( eImageEvent != null)
            {
                // only interested if running
                // when running, a video frame was delivered => no error -> we can process it, otherwise the error display will be kept.
                if(IsRunning)
                {
                    // Any delivered frame ends the busy animation. Error text set separately stays
                    // visible.
                    Stop();
                }

                // Borrows the wrapper's bitmap. The reference counting below keeps it alive until
                // the next frame replaces it.
                _image = eImageEvent.Image.InternalBitmap;
                if (!eImageEvent.NoVideo && FrameReceivedHandler != null)
                {
                    // Size is measured on keyframes. A delta frame measures only while no size is
                    // known yet, using the first frame of its group of pictures.
                    if(eImageEvent.GenericFrame.IsKeyframe)
                        _videoSize = videoAnalysis.FindVideoSize(eImageEvent.GenericFrame);
                    else if(_videoSize == null )
                    {
                        _videoSize = videoAnalysis.FindVideoSize(eImageEvent.GenericFrame.ParentGop.GetFrame(0));
                    }
                    // One event reports one frame. DataSize is the stream's running average frame
                    // size, not this frame's size.
                    FrameReceivedHandler?.Invoke(this, new VideoInfoArgs { Width = _videoSize.Width, Height = _videoSize.Height, DataSize = eImageEvent.LastKnownAveFrameSize, Count = 1});
                }

                // Releases the previous frame's wrapper and holds the new one, whose bitmap _image
                // now references.
                bitmapWrapper?.DecrementReferenceCount();
                bitmapWrapper = eImageEvent.Image;
                bitmapWrapper?.IncrementReferenceCount();

                Invalidate();
            }
        }

        /// <summary>
        /// Set text to show while all is not (yet) OK.
        /// </summary>
        /// <param name="text"></param>
        public void SetText(string text)
        {
            _text = text;
        }

        protected void Preview_Click(object sender, EventArgs e)
        {
            OnPreviewClickedEvent(sender, e);
        }

        /// <summary>fire event PreviewClicked</summary>
        protected virtual void OnPreviewClickedEvent(object sender, EventArgs e)
        {
            if (PreviewClicked != null)
                PreviewClicked(this, new EventArgs());
        }

        public virtual void SetLiveStream(VideoOS.Administration.Client.LiveStream liveStream, VideoOS.Common.Integration.Configuration.Device device)
        {
            _liveStream = liveStream;
            _device = device;
        }

        private void LiveVideoControl_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Clear if requested
                if (_resetImage)
                {
                    e.Graphics.Clear(this.ResetColor);
                    _resetImage = false;
                }

                if (_image != null)
                {
                    e.Graphics.DrawImage(_image, this.ClientRectangle);
                }
                if (IsRunning)
                {
                    DoPaint(e.Graphics);
                }
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // Ignore, the control may have been closed by the time we get here
            }
            // Drawn outside the try, so the error text is attempted even if the picture failed to
            // draw.
            if (!string.IsNullOrEmpty(ErrorText))
            {
                DrawCentered(e.Graphics, ClientSize, _font, ErrorText, true);
            }
        }

        /// <summary>
        /// Draws the specified text in the exact center of the container.
        /// </summary>
        /// <param name="graphics">Graphics system onto which to draw text.</param>
        /// <param name="size">Overall size of the control to draw within.</param>
        /// <param name="font">Font to use to write text.</param>
        /// <param name="text">Text to write.</param>
        /// <param name="strip"><c>true</c> = Add a background behind the text, or else don't.</param>
        public static void DrawCentered(Graphics graphics, Size size, Font font, string text, bool strip)
        {
            if (text == null) throw new System.ArgumentNullException("text");
            if (graphics == null) throw new System.ArgumentNullException("graphics");

            // An empty string draws nothing, while null throws above.
            if (text.Length > 0)
            {
                // Find the size of the text with no wrapping to determine the position
                // of the top-left corner.

                // create a Descriptor for drawing the Text, exclude the color attribute as we like to be able to draw it in black of white (or what the end user deems best)
                StringFormat format = new StringFormat(StringFormatFlags.LineLimit);
                format.Alignment = StringAlignment.Center;

                SizeF bounds = new SizeF(size);
                int characters;
                int lines;
                SizeF textSize = new SizeF();
                // LineLimit wraps within the control's size and shows only whole lines.
                textSize = graphics.MeasureString(text, font, bounds, format, out characters, out lines);
                // The algorithm used here sometimes clips the right-most part of the
                // letter, so add an extra pixel to the width and height.
                textSize.Height++;
                textSize.Width++;

                // Example: client 327 by 228 and measured text 100 by 19 become 101 by 20, so the
                // text box starts at (113, 104).
                int x = size.Width / 2 - (int)textSize.Width / 2;
                int y = size.Height / 2 - (int)textSize.Height / 2;

                Rectangle backGround = new Rectangle(x, y, (int)textSize.Width, (int)textSize.Height);

                // draw a background if requested, note that this is larger than the text.
                if (strip)
                {
                    // Extends 5 pixels on each side. Alpha 128 leaves the video half visible
                    // behind the white text.
                    Rectangle inflateRect = Rectangle.Inflate(backGround, 5, 5);
                    using (Brush backgroundBrush = new SolidBrush(Color.FromArgb(128, Color.Black)))
                    {
                        graphics.FillRectangle(backgroundBrush, inflateRect);
                    }
                }
                // Now do wrapped draw of input text, used calculated size to center text
                graphics.DrawString(text, font, Brushes.White, backGround, format);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
                // Nulled after disposal so a repeated Dispose skips it.
                if( videoAnalysis != null )
                {
                    videoAnalysis.Dispose();
                    videoAnalysis = null;
                }
                _image = null;
                bitmapWrapper?.DecrementReferenceCount();
                bitmapWrapper = null;
            }
            base.Dispose( disposing );
        }

        #region Code to keep hide of the visual designer keep search tool away

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LiveVideoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VideoPreviewControl";
            this.Size = new System.Drawing.Size(327, 228);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LiveVideoControl_Paint);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
