using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons.Wpf;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons
{
    /// <summary>
    /// This is the Overlay Button object.
    /// Should contain enough information about itself to be editable.
    /// What does this class support?
    ///     * Text
    ///     * Move and size
    ///     * Edit mode
    ///     * Selected
    ///     * Text edit in progress
    /// </summary>
    public class OverlayButton : IOverlayedControl
    {
        private double _relativeX;
        private double _relativeY;
        private double _relativeWidth;
        private double _relativeHeight;
        private string _actionFullName = "";
        /// <summary>
        /// With Int32.MinValue as the default, a button whose ZIndex was never set is processed
        /// before any button that has one.
        /// </summary>
        private int _zIndex = Int32.MinValue;
        /// <summary>
        /// All show modes default to NeverVisible until they are set from outside. This class never
        /// reads them itself.
        /// </summary>
        private ShowMode _liveShowMode = ShowMode.NeverVisible;
        private ShowMode _syncBrowseShowMode = ShowMode.NeverVisible;
        private ShowMode _asyncBrowseShowMode = ShowMode.NeverVisible;
        private ShowMode _setupShowMode = ShowMode.NeverVisible;
        private bool _editMode;
        private ContextMenuStrip _editModeContextMenu;
        private IOverlayButtonControl _overlayButtonControl;

        /// <summary>
        /// Constructs the OverlayButton object by deserializing the Xml node.
        /// </summary>
        /// <param name="overlayButtonNode">The Xml node to create the object from.</param>
        public OverlayButton(XmlNode overlayButtonNode)
        {
            // The control is created before any attribute is read, because the text is assigned
            // straight onto it.
            _overlayButtonControl = new Wpf.OverlayButtonControl();

            // Make sure all numbers we read is with . as decimal separator, if the V/A package - supposedly made with . - is read by a machine using , (any other culture).
            string x = overlayButtonNode.Attributes["x"].InnerText;
            string y = overlayButtonNode.Attributes["y"].InnerText;
            string width = overlayButtonNode.Attributes["width"].InnerText;
            string height = overlayButtonNode.Attributes["height"].InnerText;
            // Every character that is not a digit becomes the invariant decimal point, so "0,25"
            // and "0.25" both read as 0.25. This also turns a minus sign or an exponent letter
            // into a point, so only plain unsigned decimals parse as intended.
            x = digitsOnly.Replace(x, CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            y = digitsOnly.Replace(y, CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            width = digitsOnly.Replace(width, CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            height = digitsOnly.Replace(height, CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            // The parse uses the invariant culture so it matches the separator written above and
            // the format written by Serialize, whatever culture the machine uses.
            _relativeX = Convert.ToDouble(x, CultureInfo.InvariantCulture);
            _relativeY = Convert.ToDouble(y, CultureInfo.InvariantCulture);
            _relativeWidth = Convert.ToDouble(width, CultureInfo.InvariantCulture);
            _relativeHeight = Convert.ToDouble(height, CultureInfo.InvariantCulture);
            _overlayButtonControl.Text = overlayButtonNode.Attributes["text"].InnerText;
            _actionFullName = overlayButtonNode.Attributes["action"].InnerText;

            AddEventListeners();
        }

        /// <summary>
        /// Constructs the OverlayButton object
        /// </summary>
        /// <param name="relativeX">x position scaled between 0.0->1.0</param>
        /// <param name="relativeY">y position scaled between 0.0->1.0</param>
        /// <param name="relativeWidth">x width scaled between 0.0->1.0</param>
        /// <param name="relativeHeight">y height scaled between 0.0->1.0</param>
        /// <param name="text">The text to show inside the button</param>
        /// <param name="actionFullName">the action full name</param>
        public OverlayButton(double relativeX, double relativeY, double relativeWidth, double relativeHeight, string text, string actionFullName)
        {
            // The control must exist before SetupOverlayButton assigns the text to it and attaches
            // the listeners.
            _overlayButtonControl = new Wpf.OverlayButtonControl();
            _actionFullName = actionFullName;

            SetupOverlayButton(relativeX, relativeY, relativeWidth, relativeHeight, text);
        }

        private void SetupOverlayButton(double relativeX, double relativeY, double relativeWidth, double relativeHeight, string text)
        {
            _relativeX = relativeX;
            _relativeY = relativeY;
            _relativeWidth = relativeWidth;
            _relativeHeight = relativeHeight;
            _overlayButtonControl.Text = text;

            AddEventListeners();
        }

        /// <summary>
        /// Event that gets fired when the overlay button have changed. Both by user or because of other logic.
        /// </summary>
        public event EventHandler Changed;

        private void FireChangedEvent()
        {
            // Changed stays null until someone subscribes. The check avoids a
            // NullReferenceException when there are no subscribers.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }


        /// <summary>
        /// The object that handles the "snap logic"
        /// </summary>
        public ISnapLineController SnapLineController
        {
            get => _overlayButtonControl.SnapLineController;
            set => _overlayButtonControl.SnapLineController = value;
        }

        /// <summary>
        /// The context menu to show, when in edit mode, and the button is right clicked upon.
        /// </summary>
        public ContextMenuStrip EditModeContextMenu
        {
            get => _editModeContextMenu;
            set
            {
                // The menu is always stored. It is attached to the control now only in edit mode;
                // otherwise it is attached when EditMode becomes true.
                _editModeContextMenu = value;
                if (_editMode)
                    _overlayButtonControl.ContextMenuStrip = value;
            }
        }


        /// <summary>
        /// The "action" of the overlay button, given as the full item name
        /// </summary>
        public string ActionFullName
        {
            get => _actionFullName;
            set => _actionFullName = value;
        }

        /// <summary>
        /// Indicates the button should be appear "disabled", meaning can't be clicked.
        /// </summary>
        public bool Disabled
        {
            get => _overlayButtonControl.Disabled;
            set => _overlayButtonControl.Disabled = value;
        }

        /// <summary>
        /// Indicates if the button should react on mouse events.
        /// </summary>
        public bool ReactOnMouse
        {
            get => _overlayButtonControl.ReactOnMouse;
            set => _overlayButtonControl.ReactOnMouse = value;
        }

        /// <summary>
        /// If set to true the Overlay Button can be moved or resized, and can be edited.
        /// </summary>
        public bool EditMode
        {
            get => _editMode;
            set
            {
                // Changes are applied only when the value actually changes, so setting the same
                // mode twice does not reassign the context menu.
                if (value != _editMode)
                {
                    _editMode = value;
                    _overlayButtonControl.AllowMoveAndResize = _editMode;
                    // The edit menu is attached only while editing. Leaving edit mode clears it,
                    // so a right click in normal use shows no edit menu.
                    if (_editMode)
                        _overlayButtonControl.ContextMenuStrip = _editModeContextMenu;
                    else
                        _overlayButtonControl.ContextMenuStrip = null;
                }
            }
        }

        /// <summary>
        /// The text to show on the overlay button.
        /// </summary>
        public string Text
        {
            get => _overlayButtonControl.Text;
            set => _overlayButtonControl.Text = value;
        }

        /// <summary>
        /// Indicate the button is selected.
        /// </summary>
        public bool Selected
        {
            get => _overlayButtonControl.Selected;
            set => _overlayButtonControl.Selected = value;
        }

        /// <summary>
        /// Returns true when the button is in edit mode and the user have marked the button and started editing the text.
        /// </summary>
        public bool TextEditInProgress => _overlayButtonControl.TextEditInProgress;

        /// <summary>
        /// Call to start edit the text inside.
        /// </summary>
        public void StartTextEdit()
        {
            _overlayButtonControl.StartTextEdit();
        }

        /// <summary>
        /// Moves the selected button to the left, as much as possible.
        /// </summary>
        public void MoveLeft()
        {
            _overlayButtonControl.MoveLeft();
        }

        /// <summary>
        /// Moves the selected button to the right, as much as possible.
        /// </summary>
        public void MoveRight()
        {
            _overlayButtonControl.MoveRight();
        }

        /// <summary>
        /// Moves the selected button up, as much as possible.
        /// </summary>
        public void MoveUp()
        {
            _overlayButtonControl.MoveUp();
        }


        /// <summary>
        /// Moves the selected button dowwn, as much as possible.
        /// </summary>
        public void MoveDown()
        {
            _overlayButtonControl.MoveDown();
        }


        /// <summary>
        /// Closes the widget.
        /// </summary>
        public void Close()
        {
            // Listeners are detached before the control closes. After this, control events no
            // longer update this object or raise Changed.
            RemoveEventListeners();
            _overlayButtonControl.Close();
        }


        /// <summary>
        /// Serializes the object into the xmlTextWriter object.
        /// </summary>
        /// <param name="xmlTextWriter">The xmlTextWriter.</param>
        public void Serialize(XmlTextWriter xmlTextWriter)
        {
            // Only geometry, text and action are written, matching what the XML constructor reads.
            // ZIndex and the four show modes are not part of this element.
            xmlTextWriter.WriteStartElement("overlaybutton");
            // The invariant culture keeps "." as the separator, so the file reads back on machines
            // using ",".
            xmlTextWriter.WriteAttributeString("x", Convert.ToString(_relativeX, CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("y", Convert.ToString(_relativeY, CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("width", Convert.ToString(_relativeWidth, CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("height", Convert.ToString(_relativeHeight, CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("text", _overlayButtonControl.Text);
            xmlTextWriter.WriteAttributeString("action", _actionFullName);
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// The relative values are recomputed before Changed is raised, so listeners that serialize
        /// on Changed see the user's new position and size.
        /// </summary>
        private void _overlayButtonControl_ChangedByUser(object sender, EventArgs e)
        {
            UpdateRelativeSize();

            FireChangedEvent();
        }

        private void _overlayButtonControl_DoubleClick(object sender, EventArgs e)
        {
            // A double click starts text editing only in edit mode. Outside edit mode it is
            // ignored here.
            if (EditMode)
                _overlayButtonControl.StartTextEdit();
        }

        /// <summary>
        /// Only the relative values are kept across resizes, so the button keeps the same share of
        /// the video view when the view changes size.
        /// </summary>
        private void overlayButtonControlParent_SizeChanged(object sender, EventArgs e)
        {
            UpdateControlSize();
        }

        private void UpdateControlSize()
        {
            // Fractions are scaled to the current parent pixels and truncated by the int cast,
            // e.g. 0.25 * 641 = 160.25 becomes 160. A later UpdateRelativeSize stores 160/641, so
            // repeated round trips can drift slightly.
            _overlayButtonControl.ButtonPosition = new Point((int)(_overlayButtonControl.ParentWidth * _relativeX), (int)(_overlayButtonControl.ParentHeight * _relativeY));
            _overlayButtonControl.ButtonSize = new Size((int)(_overlayButtonControl.ParentWidth * _relativeWidth), (int)(_overlayButtonControl.ParentHeight * _relativeHeight));
        }

        private void UpdateRelativeSize()
        {
            // This is the reverse of UpdateControlSize. Pixels are divided by the parent size to
            // get fractions, e.g. X 160 in a 640 wide parent gives 0.25. If the parent width or
            // height is zero, double division yields infinity or NaN rather than an exception.
            _relativeX = ((double)_overlayButtonControl.ButtonPosition.X) / ((double)_overlayButtonControl.ParentWidth);
            _relativeY = ((double)_overlayButtonControl.ButtonPosition.Y) / ((double)_overlayButtonControl.ParentHeight);
            _relativeWidth = ((double)_overlayButtonControl.ButtonSize.Width) / ((double)_overlayButtonControl.ParentWidth);
            _relativeHeight = ((double)_overlayButtonControl.ButtonSize.Height) / ((double)_overlayButtonControl.ParentHeight);
        }

        /// <summary>
        /// Both constructors call this exactly once. Calling it again would attach the handlers
        /// twice and raise Changed twice per user edit.
        /// </summary>
        private void AddEventListeners()
        {
            _overlayButtonControl.ParentSizeChanged += new EventHandler(overlayButtonControlParent_SizeChanged);
            _overlayButtonControl.ChangedByUser += new EventHandler(_overlayButtonControl_ChangedByUser);
            _overlayButtonControl.DoubleClick += new EventHandler(_overlayButtonControl_DoubleClick);
        }


        private void RemoveEventListeners()
        {
            // A new delegate removes the one added in AddEventListeners, because delegates compare
            // equal by target and method.
            _overlayButtonControl.ParentSizeChanged -= new EventHandler(overlayButtonControlParent_SizeChanged);
            _overlayButtonControl.ChangedByUser -= new EventHandler(_overlayButtonControl_ChangedByUser);
            _overlayButtonControl.DoubleClick -= new EventHandler(_overlayButtonControl_DoubleClick);
        }

        /// <summary>
        /// Z index. Processed in order lowest first.
        /// </summary>
        public int ZIndex
        {
            get => _zIndex;
            set => _zIndex = value;
        }

        /// <summary>
        /// Show mode for this item when in live play mode. Can be  "N", "A" or "D". Default is "N"
        /// </summary>
        public ShowMode LiveShowMode
        {
            get => _liveShowMode;
            set => _liveShowMode = value;
        }

        /// <summary>
        /// Show mode for this item when in browse mode. Can be "N", "A" or "D". Default is "N".
        /// </summary>
        public ShowMode SyncBrowseShowMode
        {
            get => _syncBrowseShowMode;
            set => _syncBrowseShowMode = value;
        }

        /// <summary>
        /// Show mode for this item when in async browse mode. Can be "N", "A" or "D". Default is "N".
        /// </summary>
        public ShowMode AsyncBrowseShowMode
        {
            get => _asyncBrowseShowMode;
            set => _asyncBrowseShowMode = value;
        }

        /// <summary>
        /// Show mode for this item when in setup mode. Can be "N", "A" or "D". Default is "N".
        /// </summary>
        public ShowMode SetupShowMode
        {
            get => _setupShowMode;
            set => _setupShowMode = value;
        }

        // This is just to simplify the workaround of hte problem with the z-order of wpf controls hosted in a winform (airspace problem)
        /// <summary>
        /// Returns the control as a Windows Form control. 
        /// </summary>
        public UserControl WindowsFormsControl => _overlayButtonControl as UserControl;

        /// <summary>
        /// Returns the control as a WPF user control. 
        /// </summary>
        public System.Windows.Controls.UserControl WpfControl => _overlayButtonControl as System.Windows.Controls.UserControl;
        /// <summary>
        /// The pattern matches any single non-digit character. It is used only by the XML
        /// constructor.
        /// </summary>
        private static Regex digitsOnly = new Regex(@"[^\d]");
    }
}
