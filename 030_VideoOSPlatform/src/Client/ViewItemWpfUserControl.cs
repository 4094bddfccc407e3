namespace VideoOS.Platform.Client
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The ViewItemWpfUserControl
    /// </summary>
    public class ViewItemWpfUserControl : UserControl
    {
        #region support events

        /// <summary>
        /// Occurs upon SelectRequestEvent
        /// </summary>
        public event EventHandler SelectRequestEvent;

        /// <summary>
        /// Executes the FireSelectRequestEvent action
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "It is for triggering the event")]
        protected virtual void FireSelectRequestEvent()
        {
            // Raised with this control as the sender. With no subscribers nothing happens; the
            // other Fire methods follow the same pattern.
            if (SelectRequestEvent != null)
            {
                this.SelectRequestEvent.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Occurs upon DeselectRequestEvent
        /// </summary>
        public event EventHandler DeselectRequestEvent;

        /// <summary>
        /// Executes the FireDeselectRequestEvent action
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "It is for triggering the event")]
        protected virtual void FireDeselectRequestEvent()
        {
            if (DeselectRequestEvent != null)
            {
                this.DeselectRequestEvent.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Occurs upon MaximizeRequestEvent
        /// </summary>
        public event EventHandler MaximizeRequestEvent;

        /// <summary>
        /// Executes the FireMaximizeRequestEvent action
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "It is for triggering the event")]
        protected virtual void FireMaximizeRequestEvent()
        {
            if (MaximizeRequestEvent != null)
            {
                this.MaximizeRequestEvent.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Occurs upon RestoreRequestEvent
        /// </summary>
        public event EventHandler RestoreRequestEvent;

        /// <summary>
        /// Executes the FireRestoreRequestEvent action
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "It is for triggering the event")]
        protected virtual void FireRestoreRequestEvent()
        {
            if (RestoreRequestEvent != null)
            {
                this.RestoreRequestEvent.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Occurs upon ClickEvent
        /// </summary>
        public event EventHandler ClickEvent;

        /// <summary>
        /// Executes the FireClickEvent action
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "It is for triggering the event")]
        protected virtual void FireClickEvent()
        {
            if (ClickEvent != null)
            {
                this.ClickEvent.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Occurs upon DoubleClickEvent
        /// </summary>
        public event EventHandler DoubleClickEvent;

        /// <summary>
        /// Executes the FireDoubleClickEvent action
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "It is for triggering the event")]
        protected virtual void FireDoubleClickEvent()
        {
            if (DoubleClickEvent != null)
            {
                this.DoubleClickEvent.Invoke(this, new EventArgs());
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value> true if selected; otherwise, false.</value>
        public virtual bool Selected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether maximized.
        /// </summary>
        /// <value> true if maximized; otherwise, false. </value>
        public virtual bool Maximized { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hidden.
        /// </summary>
        /// <value> true if hidden; otherwise, false. </value>
        public virtual bool Hidden { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is selectable.
        /// </summary>
        /// <value> true if selectable; otherwise, false.</value>
        public virtual bool Selectable
        {
            // Selectable, Maximizable and ShowToolbar all default to true, as in
            // ViewItemUserControl.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is maximizable.
        /// </summary>
        /// <value> true if maximizable; otherwise, false.</value>
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Maximizable", Justification = "To stay aligned with ViewItemUserControl")]
        public virtual bool Maximizable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether indication is wanted to show toolbar.
        /// </summary>
        /// <value> true if the toolbar should be displayed; otherwise, false.</value>
        /// <remarks>
        /// Indicates whether a look toolbar is wanted for this ViewItem, the DrarivelClient determines
        /// if there is room enough to show the toolbar
        /// </remarks>
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Toolbar", Justification = "To stay aligned with ViewItemUserControl")]
        public virtual bool ShowToolbar
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the calculated header height.
        /// </summary>
        public virtual int CalculateHeaderHeight
        {
            get
            {
                // Fixed steps, not the font-based rule of ViewItemUserControl: 0 below 20 units,
                // 13 below 350, otherwise 23. Height is NaN unless set explicitly, and then every
                // comparison is false, so the result is 23.
                if (this.Height < 20)
                {
                    return 0;
                }

                if (this.Height < 350)
                {
                    return 13;
                }

                return 23;
            }
        }

        /// <summary>
        /// Gets the size of the calculated header font.
        /// </summary>
        public virtual double CalculateHeaderFontSize
        {
            get
            {
                // Uses the same 350 threshold as CalculateHeaderHeight but has no zero case. Under
                // 20 units this still returns 10, even though no header height is given.
                if (this.Height < 350)
                {
                    return 10;
                }

                return 16;
            }
        }

        #endregion

        /// <summary>
        /// Executes the Init action
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Executes the Close action
        /// </summary>
        public virtual void Close()
        {
        }


        /// <summary>
        /// Gets or sets WindowInformation.
        /// </summary>        
        public WindowInformation WindowInformation { get; set; }

        /// <summary>
        /// Print information about the control
        /// </summary>
        /// <param name="name">Name of the print</param>
        /// <param name="information">Extra information for the print</param>
        /// <param name="cameraName">Name of the camera that is logged on this ViewItem.
        /// This should be empty for non-camera ViewItems</param>
        public virtual void Print(string name, string information, string cameraName)
        {
            // Bounds of everything drawn by this control and its descendants. They can differ from
            // ActualWidth and ActualHeight.
            var bounds = VisualTreeHelper.GetDescendantBounds(this);

            // The bounds are truncated to whole pixels at 96 DPI, so one device-independent unit
            // maps to one pixel. For example, 320.7 by 240.2 gives a 320 by 240 bitmap.
            var renderTargetBitmap = new RenderTargetBitmap(
                (int)bounds.Width,
                (int)bounds.Height,
                96,
                96,
                PixelFormats.Pbgra32);

            // Drawing through a VisualBrush into a rectangle at the origin renders the control at
            // (0,0) whatever its offset in its parent. Rendering the control itself would keep
            // that offset.
            var drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                var visualBrush = new VisualBrush(this);
                drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(), bounds.Size));
            }

            // Rendered only after the DrawingContext is disposed, because the drawing content is
            // committed when the context closes.
            renderTargetBitmap.Render(drawingVisual);

            using (var ms = new MemoryStream())
            {
                var encoder = new BmpBitmapEncoder
                {
                    Frames = { BitmapFrame.Create(renderTargetBitmap) }
                };
                // Encoding to BMP in memory turns the WPF bitmap into a stream that
                // System.Drawing.Bitmap can read.
                encoder.Save(ms);

                // A System.Drawing.Bitmap built from a stream needs the stream open while it is
                // used. The stream lives until this block ends, after Print returns.
                ClientControl.Instance.Print(new System.Drawing.Bitmap(ms), name, information, cameraName);
            }
        }

        /// <summary>
        /// Print information about the control
        /// </summary>
        /// <param name="name">Name of the print</param>
        /// <param name="information">Extra information for the print</param>
        /// <seealso cref="Print(string, string, string)"/>
        public virtual void Print(string name, string information)
        {
            // Overload for non-camera items: the camera name is empty.
            this.Print(name, information, string.Empty);
        }

        /// <summary>
        /// Print the content of this control
        /// </summary>
        /// <seealso cref="Print(string, string, string)"/>
        public virtual void Print()
        {
            // Prints under the control's Name with empty information.
            this.Print(this.Name, string.Empty);
        }
    }
}
