/*
 * Saves and restores a main view's position, size, WindowState and Fullscreen flag as a small XML
 * document with a dialog root. SizeChanged and LocationChanged keep the tracked restore bounds
 * current. GeneratePositioningDocument serializes those bounds and flags, and Save hands the
 * document to an IFileManager keyed by window name and settings folder. Saves happen on Closing
 * and on Close, and Close also detaches the handlers. RestoreWindowState loads the stored
 * document. Load parses it, pulls it into a screen's working area when any corner is off-screen,
 * then writes the bounds to the view.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using VideoOS.Common.Interfaces;
using VideoOS.UI.Common;
using VideoOS.RemoteClient.Application.Managers.FileManagers;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Saves and restores a window position and its working configuration state.
    /// </summary>
    public class PersistWindowState
    {
        /// <summary>
        /// The view whose events are hooked in PersistWindowStateInit and whose Left, Top, Width
        /// and Height Load assigns.
        /// </summary>
        private VideoOS.UI.Common.IApplicationView m_parent;

        private string _windowName = null;
        private string _localUserSettingsFolder = null;

        /// <summary>
        /// Static, so every instance uses the file manager passed to the most recently constructed
        /// one; null disables both saving and restoring.
        /// </summary>
        private static IFileManager _fileManager = null;

        /// <summary>
        /// The last restore-bounds size and location seen from the view; these, not the live Width
        /// and Height, are what gets saved.
        /// </summary>
        private Size _currentMainWindowSize;
        private System.Windows.Point _currentMainWindowLocation;

        /// <summary>
        /// Gets or sets whether the window was in fullscreen mode
        /// </summary>
        public bool Fullscreen { get; set; }

        /// <summary>
        /// Gets or sets the window state.
        /// </summary>
        public WindowStates WindowState { get; set; }

        /// <summary>
        /// The current size of the window when it not maximized.
        /// </summary>
        public Size RestoreSize
        {
            get
            {
                // Reads the view's current Width and Height directly, unlike the saved document,
                // which uses the tracked restore bounds.
                return new Size(m_parent.Width, m_parent.Height);
            }
        }

        #region public methods
        /// <summary>
        /// Initializes the PersistWindowState.
        /// </summary>
        /// <param name="mainView">The main window.</param>
        /// <param name="localUserSettingsFolder">The directory to store the settings.</param>
        public PersistWindowState(IApplicationView mainView, string localUserSettingsFolder, IFileManager fileManager)
        {
            // The view's Name becomes the key under which the file manager stores and loads this
            // window's document.
            _windowName = mainView.Name;
            _localUserSettingsFolder = localUserSettingsFolder;
            _fileManager = fileManager;
            PersistWindowStateInit(mainView);
        }

        private object _accessLock = new object();

        public void Save()
        {
            // Closing and Close can both call Save; the lock keeps two document builds and writes
            // from overlapping on this instance.
            lock (_accessLock)
            {
                // Any failure while building or writing is swallowed, so a save problem never
                // interrupts closing the window.
                try
                {
                    XmlDocument doc = GeneratePositioningDocument();
                    if (_fileManager != null)
                        _fileManager.SavePositioning(_windowName, _localUserSettingsFolder, doc);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Gets the current positioning document.
        /// </summary>
        /// <param name="formName">The name of the form.</param>
        /// <param name="positioning">The positioning document.</param>
        public void ExportPositioningData(out string formName, out XmlDocument positioning)
        {
            formName = _windowName;
            // Builds the same document Save would write, without touching the file manager.
            positioning = GeneratePositioningDocument();
        }

        public void RestoreWindowState()
        {
            if (_fileManager != null)
            {
                // A null document, e.g. when nothing has been saved yet, leaves the window
                // untouched.
                XmlDocument doc = _fileManager.LoadPositioning(_windowName, _localUserSettingsFolder);
                if (doc != null)
                    Load(doc);
            }
        }

        public void Close()
        {
            try
            {
                // Detach first so a Closing event after this call does not trigger a second Save;
                // the handlers are removed before Save runs, so a failing Save cannot leave them
                // attached.
                m_parent.SizeChanged -= OnSizeChanged;
                m_parent.LocationChanged -= OnLocationChanged;
                m_parent.Closing -= OnClosing;
                Save();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Design Tool WindowSize and Position Persistence

        public enum WindowStates
        {
            Normal,
            Minimized,
            Maximized
        }

        private void PersistWindowStateInit(VideoOS.UI.Common.IApplicationView mainView)
        {

            m_parent = mainView;

            m_parent.SizeChanged += OnSizeChanged;
            m_parent.LocationChanged += OnLocationChanged;
            m_parent.Closing += OnClosing;
            // Seed the tracked values so a save before any move or resize still writes real
            // bounds.
            _currentMainWindowSize = m_parent.GetRestoreBounds().Size;
            _currentMainWindowLocation = m_parent.GetRestoreBounds().Location;

        }

        /// <summary>
        /// Load the options from the specified XML document.
        /// </summary>
        private void Load(XmlDocument doc)
        {
            if (doc != null)
            {
                try
                {
                    // Each value must be present and invariant-formatted; a missing node or a bad
                    // number throws, the exception is swallowed, and the window and properties
                    // stay unchanged.
                    double left = double.Parse(doc.SelectSingleNode("/dialog/left").InnerText, CultureInfo.InvariantCulture);
                    double top = double.Parse(doc.SelectSingleNode("/dialog/top").InnerText, CultureInfo.InvariantCulture);
                    double width = double.Parse(doc.SelectSingleNode("/dialog/width").InnerText, CultureInfo.InvariantCulture);
                    double height = double.Parse(doc.SelectSingleNode("/dialog/height").InnerText, CultureInfo.InvariantCulture);

                    // Check that this is within the current desktop
                    bool TopLeft = false;
                    bool TopRight = false;
                    bool BottomLeft = false;
                    bool BottomRight = false;

                    // Each of the four corners is tested separately against every screen's working
                    // area, with inclusive edges; a window spanning two adjacent monitors still
                    // passes if each corner lies on some screen.
                    foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
                    {
                        if (screen.WorkingArea.Top <= top && screen.WorkingArea.Bottom >= top)
                        {
                            if (screen.WorkingArea.Left <= left && screen.WorkingArea.Right >= left)
                            {
                                TopLeft = true;
                            }
                        }
                        if (screen.WorkingArea.Top <= top + height && screen.WorkingArea.Bottom >= top + height)
                        {
                            if (screen.WorkingArea.Left <= left && screen.WorkingArea.Right >= left)
                            {
                                BottomLeft = true;
                            }
                        }

                        if (screen.WorkingArea.Top <= top && screen.WorkingArea.Bottom >= top)
                        {
                            if (screen.WorkingArea.Left <= left + width && screen.WorkingArea.Right >= left + width)
                            {
                                TopRight = true;
                            }
                        }
                        if (screen.WorkingArea.Top <= top + height && screen.WorkingArea.Bottom >= top + height)
                        {
                            if (screen.WorkingArea.Left <= left + width && screen.WorkingArea.Right >= left + width)
                            {
                                BottomRight = true;
                            }
                        }
                    }

                    // Example: one screen with working area 0,0 to 1920,1040, and saved left 1800,
                    // top 100, width 400, height 300. The right corners at x 2200 are off-screen,
                    // and the centre 2000,250 lies on no screen, so the primary is used. The size
                    // fits, and left becomes 1920 - 400 = 1520.
                    if (!TopLeft || !TopRight || !BottomLeft || !BottomRight)
                    {
                        // window is not completely contained within the working area of any monitor
                        // find monitor with largest part of window above it, and set window within that monitor
                        var usePrimaryScreen = System.Windows.Forms.Screen.PrimaryScreen;
                        foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
                        {
                            // The first screen whose full bounds contain the window's centre is
                            // used; if none does, the primary screen stays.
                            if (left + width / 2 > screen.Bounds.X &&
                                left + width / 2 < screen.Bounds.X + screen.Bounds.Width &&
                                top + height / 2 >= screen.Bounds.Y &&
                                top + height / 2 < screen.Bounds.Y + screen.Bounds.Height)
                            {
                                usePrimaryScreen = screen;
                                break;
                            }
                        }
                        // Shrinking before moving means the later right and bottom shifts cannot
                        // push left or top before the working area's origin.
                        if (width > usePrimaryScreen.WorkingArea.Width)
                        {
                            width = usePrimaryScreen.WorkingArea.Width;
                        }
                        if (height > usePrimaryScreen.WorkingArea.Height)
                        {
                            height = usePrimaryScreen.WorkingArea.Height;
                        }
                        if (left < usePrimaryScreen.WorkingArea.Left)
                        {
                            left = usePrimaryScreen.WorkingArea.Left;
                        }
                        if (top < usePrimaryScreen.WorkingArea.Top)
                        {
                            top = usePrimaryScreen.WorkingArea.Top;
                        }
                        if (left + width > usePrimaryScreen.WorkingArea.Right)
                        {
                            left = usePrimaryScreen.WorkingArea.Right - width;
                        }
                        if (top + height > usePrimaryScreen.WorkingArea.Bottom)
                        {
                            top = usePrimaryScreen.WorkingArea.Bottom - height;
                        }
                    }

                    // Keeps negative stored sizes from reaching the view.
                    width = Math.Max(0, width);
                    height = Math.Max(0, height);

                    m_parent.Left = left;
                    m_parent.Top = top;
                    m_parent.Width = width;
                    m_parent.Height = height;

                    // Parsed case-insensitively after the bounds are applied; if this node is
                    // missing or invalid, the new position is kept but WindowState and Fullscreen
                    // keep their old values.
                    WindowState = (WindowStates)Enum.Parse(typeof(WindowStates),
                        doc.SelectSingleNode("/dialog/windowstate").InnerText, true);

                    XmlNode node = doc.SelectSingleNode("/dialog/fullscreen");
                    if (node != null)
                    {
                        // Fullscreen not present in older positioning documents
                        Fullscreen = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Method to Generate the Positioning document
        /// </summary>
        private XmlDocument GeneratePositioningDocument()
        {
            // Writes into a MemoryStream and reloads it, so callers get a parsed XmlDocument with
            // the element names Load reads.
            XmlDocument doc = new XmlDocument();
            using (MemoryStream stream = new MemoryStream())
            {
                // The rectangle comes from the tracked restore bounds, not the window's current
                // state.
                var workingFrame = new System.Windows.Rect(_currentMainWindowLocation, _currentMainWindowSize);
                // Create a new XmlTextWriter
                XmlTextWriter xtw = new XmlTextWriter(stream, null);
                // Set Formatting property of XmlTextWriter, to make the output look indented.
                xtw.Formatting = Formatting.Indented;

                xtw.WriteStartDocument();
                xtw.WriteStartElement("dialog");

                xtw.WriteElementString("left", workingFrame.Left.ToString(CultureInfo.InvariantCulture));
                xtw.WriteElementString("top", workingFrame.Top.ToString(CultureInfo.InvariantCulture));
                // Width and height are written as zero or more.
                xtw.WriteElementString("width", Math.Max(0, workingFrame.Width).ToString(CultureInfo.InvariantCulture));
                xtw.WriteElementString("height", Math.Max(0, workingFrame.Height).ToString(CultureInfo.InvariantCulture));
                // If minimized window check to restore and you would have a Restore Button. Save this instead.
                if (WindowState == WindowStates.Minimized)
                {
                    xtw.WriteElementString("windowstate", WindowStates.Normal.ToString());
                }
                else
                {
                    xtw.WriteElementString("windowstate", WindowState.ToString());
                }

                // bool.ToString writes True or False, which Convert.ToBoolean in Load parses back.
                xtw.WriteElementString("fullscreen", Fullscreen.ToString());
                xtw.WriteEndElement();
                xtw.WriteEndDocument();
                // Write the document to the stream, load it and close the XmlTextWriter
                xtw.Flush();
                // Rewind so doc.Load reads from the start of what was just flushed.
                stream.Position = 0;
                doc.Load(stream);
                xtw.Close();
            }
            return doc;
        }

        /// <summary>
        /// Only records the size; nothing is saved until Closing, Close or an explicit Save.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            _currentMainWindowSize = m_parent.GetRestoreBounds().Size;
        }

        private void OnLocationChanged(object sender, EventArgs e)
        {
            _currentMainWindowLocation = m_parent.GetRestoreBounds().Location;
        }

        /// <summary>
        /// Saves whatever the value of e.Cancel.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Save();
        }
        #endregion
    }
}
