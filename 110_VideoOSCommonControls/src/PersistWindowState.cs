using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Component that remembers window state for a dialog, and restores this a next startup
    /// </summary>
    public class PersistWindowState : Component
    {
        private Form m_parent;
        private bool m_allowSaveMinimized;

        private string _Filename;
        private Stream _stream;
        private bool _ResetPending=false;
        private string _localUserSettingsFolder;

        /// <summary>
        /// Create a Persitence object for a stream. Usefull for storing position in a Memory stream. And setting some arbitrary other 'parent'.
        /// </summary>
        /// <param name="form">The form whos position is persisted.</param>
        /// <param name="stream">The stream to restore the position from.</param>
        /// <param name="localUserSettingsFolder">The folder where the Settings file should be saved.</param>
        public PersistWindowState(Form form, Stream stream, string localUserSettingsFolder)
        {
            // This constructor leaves the file name unset, so the position is read from the stream
            // but never written on close.
            _stream = stream;
            _localUserSettingsFolder = localUserSettingsFolder;
            PersistWindowStateInit(form);
        }

        /// <summary>
        /// Clear all the cached form positions
        /// </summary>
        public void ClearAll()
        {
            // This pattern matches every form's file for every version in the folder, not just
            // this form's.
            var files = Directory.GetFiles(_localUserSettingsFolder, "*_formpositioning.xml");
            foreach (string file in files)
            {
                File.Delete(file);
            }
            _ResetPending = true;
        }

        /// <summary>
        /// Create a Persitence object. 
        /// </summary>
        /// <param name="form">The form whos position is persisted.</param>
        /// <param name="localUserSettingsFolder">The folder where the Settings file should be saved.</param>
        public PersistWindowState(Form form, string localUserSettingsFolder)
        {
            if (form == null)
            {

                throw new ArgumentNullException("form");
            }

            _localUserSettingsFolder = localUserSettingsFolder;
            _Filename = Path.Combine(_localUserSettingsFolder, CreateFileName(form.Name, "_formpositioning.xml"));
            PersistWindowStateInit(form);
        }

        private static string CreateFileName(string formName, string suffix)
        {
            var versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            Version aVesion = new Version(versionInfo.ProductVersion);
            
            return String.Format(CultureInfo.InvariantCulture,
                                   "{0}{1}{2}{3}{4}",
                                   formName,
                                   aVesion.Major,
                                   aVesion.Minor,
                                   aVesion.Revision,
                                   suffix);
        }

        /// <summary>
        /// Save the window position in an XML document.
        /// </summary>
        /// <param name="stream">The Stream in which to save the Xml document.</param>
        public void Save(Stream stream)
        {
            // Unless AllowSaveMinimized is set, saving a minimized window first restores it on
            // screen, so the state written is Normal.
            if (!m_allowSaveMinimized && m_parent.WindowState == FormWindowState.Minimized)
            {
                m_parent.WindowState = FormWindowState.Normal;
            }

            XmlTextWriter xmlWriter = new XmlTextWriter(stream, null);
            // Use indenting for readability
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("dialog");
            // When the window is maximized or minimized, RestoreBounds holds its normal-size
            // geometry. That geometry is stored together with the state, so a restore reopens the
            // window in that state with sensible normal bounds.
            if (m_parent.WindowState != FormWindowState.Normal)
            {
                // Save the restore position
                xmlWriter.WriteElementString("left", m_parent.RestoreBounds.Left.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("top", m_parent.RestoreBounds.Top.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("width", m_parent.RestoreBounds.Width.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("height", m_parent.RestoreBounds.Height.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("windowstate", m_parent.WindowState.ToString());
            }
            else
            {
                xmlWriter.WriteElementString("left", m_parent.Left.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("top", m_parent.Top.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("width", m_parent.Width.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("height", m_parent.Height.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("windowstate", m_parent.WindowState.ToString());
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            // Closing the writer also closes the stream passed in.
            xmlWriter.Close();
        }

        /// <summary>
        /// In order for form position/size to be persisted when minimized, this property has to be set to true.
        /// </summary>
        public bool AllowSaveMinimized
        {
            get => m_allowSaveMinimized;

            set => m_allowSaveMinimized = value;
        }

        /// <summary>
        /// Remove the settings for position of the parent form.
        /// </summary>
        public void Reset()
        {
            try
            {
                if (_Filename != null)
                {
                    // File.Delete does not throw for a missing file. If it throws for another
                    // reason, the reset flag stays unset and the form still saves on close.
                    File.Delete(_Filename);
                }
                _ResetPending = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Set the PersistWindowState so it will not save when the window closes.
        /// For some reason - when placing the component on other forms than the main form location is not
        /// stored. 
        /// </summary>
        public void CloseWithoutSave()
        {
            try
            {
                _ResetPending = true;
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Restore window state
        /// </summary>
        public void RestoreWindowState()
        {
            try
            {
                if (_stream != null)
                {
                    Load(_stream);
                }
                else if (_Filename != null && File.Exists(_Filename))
                {
                    FileStream inFile = new FileStream(_Filename, FileMode.Open, FileAccess.Read);
                    Load(inFile);
                    inFile.Close();

                }
                if (m_parent.Visible==false)
                {
                    m_parent.Visible = true;
                }
            }
            catch (Exception)
            {
            }
        }

        #region Private methods

        private void PersistWindowStateInit(Form form)
        {
            m_parent = form;
            m_parent.Closing += OnClosing;
            m_parent.Load += OnLoad;
        }

        private void Load(Stream stream)
        {
            var useFoundPosition = false;
            XmlDocument doc = new XmlDocument();
            // With no resolver, the file cannot pull in external DTDs or entities.
            doc.XmlResolver = null;

            // Load the xml document from the specified stream.
            doc.Load(stream);

            // Get the stored size and location.
            var x = Convert.ToInt32(doc.SelectSingleNode("/dialog/left").InnerText, CultureInfo.InvariantCulture);
            var y = Convert.ToInt32(doc.SelectSingleNode("/dialog/top").InnerText, CultureInfo.InvariantCulture);
            var width = Convert.ToInt32(doc.SelectSingleNode("/dialog/width").InnerText, CultureInfo.InvariantCulture);
            var height = Convert.ToInt32(doc.SelectSingleNode("/dialog/height").InnerText, CultureInfo.InvariantCulture);
            FormWindowState windowState = (FormWindowState)Enum.Parse(
                m_parent.WindowState.GetType(),
                doc.SelectSingleNode("/dialog/windowstate").InnerText,
                true);

            foreach (var screen in Screen.AllScreens)
            {
                // The whole saved rectangle must fit inside one screen's Bounds. Example: with
                // left 1900 and width 200 on a single 1920-pixel screen, the window straddles the
                // edge, fails the check and opens maximized.
                if (screen.Bounds.Contains(new Rectangle(new Point(x, y), new Size(width, height))))
                {
                    useFoundPosition = true;
                }
            }
            // The stored left and top serve only the check above. The form is centred on the
            // cursor's screen using its current size and then resized, so the centring does not
            // account for the new size.
            CenterToScreen(m_parent);
            if (useFoundPosition)
            {
                m_parent.Size = new Size(width, height);
                m_parent.WindowState = windowState;

            }
            else
            {
                m_parent.WindowState = FormWindowState.Maximized;
            }

        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // After Reset, ClearAll or CloseWithoutSave has run, nothing is saved for the rest
                // of this component's life, since the flag is never cleared. An instance built on
                // a stream has no file name and never saves on close.
                if (_Filename != null && !_ResetPending)
                {
                    // FileMode.Create truncates any older file. Errors are swallowed, so closing
                    // the form is never blocked.
                    FileStream outFile = new FileStream(_Filename, FileMode.Create, FileAccess.ReadWrite);
                    Save(outFile);
                    outFile.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // When the main form opens - then restore last window state
            RestoreWindowState();
        }

        private static void CenterToScreen(Form form)
        {
            Point point = new Point();

            // Bounds of current screen
            var wokingArea = Screen.FromPoint(new Point(Cursor.Position.X, Cursor.Position.Y)).WorkingArea;

            // Find upper left..
            point.X = Math.Max(wokingArea.X, wokingArea.X + (wokingArea.Width - form.Width) / 2);
            point.Y = Math.Max(wokingArea.Y, wokingArea.Y + (wokingArea.Height - form.Height) / 2);

            form.Location = point;
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region Private fields

        private IContainer components;

        #endregion
    }
}
