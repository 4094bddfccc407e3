using System;
using System.Windows.Forms;
using System.Drawing;

namespace VideoOS.Platform.Client
{
    public class ViewItemUserControl : UserControl
    {
        /// <summary>
        /// Divisor from control height to the header font size, applied before clamping.
        /// </summary>
        private float FontDivFactor = 3.5f;

        #region Protected

        protected bool _selected = false;
        protected bool _maximized = false;
        protected bool _hidden = false;

        #endregion

        #region support events

        public event System.EventHandler SelectRequestEvent;

        protected virtual void FireSelectRequestEvent()
        {
            if (SelectRequestEvent != null)
                SelectRequestEvent(this, new EventArgs());
        }

        public event System.EventHandler DeselectRequestEvent;

        protected virtual void FireDeselectRequestEvent()
        {
            if (DeselectRequestEvent != null)
                DeselectRequestEvent(this, new EventArgs());
        }

        public event System.EventHandler MaximizeRequestEvent;

        protected virtual void FireMaximizeRequestEvent()
        {
            if (MaximizeRequestEvent != null)
                MaximizeRequestEvent(this, new EventArgs());
        }

        public event System.EventHandler RestoreRequestEvent;

        protected virtual void FireRestoreRequestEvent()
        {
            if (RestoreRequestEvent != null)
                RestoreRequestEvent(this, new EventArgs());
        }

        public event System.EventHandler ClickEvent;

        protected virtual void FireClickEvent()
        {
            if (ClickEvent != null)
                ClickEvent(this, new EventArgs());
        }

        public event System.EventHandler DoubleClickEvent;

        protected virtual void FireDoubleClickEvent()
        {
            if (DoubleClickEvent != null)
                DoubleClickEvent(this, new EventArgs());
        }

        #endregion

        #region public properties

        /// <summary>
        /// Plain stored flags. Setting them raises no event and triggers no redraw.
        /// </summary>
        public virtual bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public virtual bool Maximized
        {
            get { return _maximized; }
            set { _maximized = value; }
        }
        
        public virtual bool Hidden
        {
            get { return _hidden; }
            set { _hidden = value; }
        }

        public virtual bool Selectable
        {
            get { return true; }
        }

        public virtual bool Maximizable
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether a look toolbar is wanted for this ViewItem, the DrarivelClient determines
        /// if there is room enough to show the toolbar
        /// </summary>
        public virtual bool ShowToolbar
        {
            get { return true; }
        }

        /// <summary>
        /// Calculate the height of the header and toolbar area based in this classes layout
        /// Current toolbar height is fixed.
        /// </summary>
        public virtual int CalculateHeaderHeight
        {
            get
            {
                // Controls under 20 pixels tall get no header.
                if (Height < 20)
                    return 0;
                // Font size is height / 3.5, clamped to 68..120. For example, height 300 gives
                // 85.7, height 100 gives 28.6 raised to 68, and height 700 gives 200 capped at
                // 120.
                float fontSize = Height / FontDivFactor;
                if (fontSize < 68)
                    fontSize = 68;
                if (fontSize > 120)
                    fontSize = 120;
                Font font = new Font(Font.FontFamily, fontSize);

                // The header height is a tenth of that font's line height, plus 2.
                return font.Height / 10 + 2;
            }
        }

        /// <summary>
        /// Calculate the font size to use for the header based in this classes layout
        /// </summary>
        public virtual Font CalculateHeaderFont
        {
            get
            {
                // Same rule as CalculateHeaderHeight. Below 20 pixels the control's own Font is
                // returned instead of a new one.
                if (Height < 20)
                    return Font;
                float fontSize = Height / FontDivFactor;
                if (fontSize < 68)
                    fontSize = 68;
                if (fontSize > 120)
                    fontSize = 120;

                return new Font(Font.FontFamily, fontSize);
            }
        }

        #endregion

        /// <summary>
        /// ViewItemUserControl.Init
        /// </summary>
        public virtual void Init()
        {

        }

        /// <summary>
        /// ViewItemUserControl.Close
        /// </summary>
        public virtual void Close()
        {

        }

        /// <summary>
        /// WindowInformation for the ViewItem
        /// 
        /// If WindowInformation is changed ViewItemUserControl.FireWindowInformationChanged
        /// should be called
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
            // Captures the control at its current Width and Height. The bitmap is disposed once
            // ClientControl.Instance.Print returns, so that call must not keep it.
            using (var bitmap = new Bitmap(Width, Height))
            {
                DrawToBitmap(bitmap, new Rectangle(0, 0, Width, Height));
                ClientControl.Instance.Print(bitmap, name, information, cameraName);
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
            Print(name, information, "");
        }

        /// <summary>
        /// Print the content of this control
        /// </summary>
        /// <seealso cref="Print(string, string, string)"/>
        public virtual void Print()
        {
            // Uses the control's Name as the print name, with empty information and an empty
            // camera name.
            Print(Name, "");
        }
    }
}
