/*
 * Loads and saves the application, user and legacy-map-migration settings XML files at fixed
 * application-data paths, plus per-window positioning files kept in a caller-supplied folder. Load
 * methods swallow failures and return null. Save methods write a ".tmp" sibling, delete the old
 * file and then move the temp file into place, returning false and tracing the exception when any
 * step throws. The positioning clear and reset methods delete files and let exceptions propagate
 * to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Common.Interfaces;

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    /// <summary>
    /// File manager which is responsible for the loading and saving of application, user
    /// and positioning settings.
    /// </summary>
    public class FileManager : IFileManager
    {
        /// <summary>
        /// The same suffix both names a form's file and forms the search pattern in
        /// ClearAllPositionings; a form named "Main" maps to "Main_formpositioning.xml".
        /// </summary>
        private static readonly string _positioningExtension = @"_formpositioning.xml";
        /// <summary>
        /// The three settings paths are resolved once in the constructor and are never reassigned
        /// afterwards.
        /// </summary>
        private string _applicationSettingsFilename;
        private string _userSettingsFilename;
        private string _legacyMapMigrationFilename;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileManager"/> class.
        /// </summary>
        public FileManager()
        {
            _applicationSettingsFilename = ApplicationDataPath.BuildApplicationDataFilePath("ApplicationSettings.xml");
            _userSettingsFilename = ApplicationDataPath.BuildApplicationDataFilePath("UserSettings30.xml");
            _legacyMapMigrationFilename = ApplicationDataPath.BuildApplicationDataFilePath("LegacyMapMigration.xml");
        }

        /// <summary>
        /// Load application settings.
        /// </summary>
        /// <returns>Application settings as IXPathNavigable.</returns>
        public XmlDocument LoadApplicationSettings()
        {
            // Any failure, such as a missing file, denied access or malformed XML, gives null, so
            // callers cannot tell an absent file from a broken one.
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(_applicationSettingsFilename);
                return document;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Save application settings.
        /// </summary>
        /// <param name="settingsXmlDocument">XmlDocument.</param>
        /// <returns>Result.</returns>
        public bool SaveApplicationSettings(XmlDocument settingsXmlDocument)
        {
            // A null document returns false before any file is touched.
            if (string.IsNullOrEmpty(_applicationSettingsFilename) || settingsXmlDocument == null)
            {
                return false;
            }
            try
            {
                // The new content is fully written to the temp file before the old file is
                // deleted, so an exception during Save leaves the previous settings file in place.
                string temporaryFile = _applicationSettingsFilename + ".tmp";
                // Removes a temp file left behind by an earlier failed save so this save starts
                // from a fresh file.
                if (File.Exists(temporaryFile))
                {
                    File.Delete(temporaryFile);
                }
                settingsXmlDocument.Save(temporaryFile);
                // File.Move with two arguments throws when the destination exists, which is why
                // the old file is deleted first. If Move then fails, the new content survives only
                // in the .tmp file.
                if (File.Exists(_applicationSettingsFilename))
                {
                    File.Delete(_applicationSettingsFilename);
                }
                File.Move(temporaryFile, _applicationSettingsFilename);
            }
            catch (Exception ex)
            {
                // The exception is only traced; the caller sees false.
                Trace.WriteLine("Exception: " + ex.Message);
                Trace.WriteLine(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Load user settings.
        /// </summary>
        /// <returns>User settings as XmlDocument.</returns>
        public XmlDocument LoadUserSettings30()
        {
            // Same null-on-any-failure contract as LoadApplicationSettings.
            XmlDocument document = null;
            try
            {
                document = new XmlDocument();
                document.Load(_userSettingsFilename);
            }
            catch (Exception)
            {
                document = null;
            }
            return document;
        }

        /// <summary>
        /// Save user settings.
        /// </summary>
        /// <param name="settingsXmlDocument">XmlDocument.</param>
        /// <returns>Result.</returns>
        public bool SaveUserSettings30(XmlDocument settingsXmlDocument)
        {
            // Same write-temp, delete-old, move sequence as SaveApplicationSettings, applied to
            // UserSettings30.xml.
            if (string.IsNullOrEmpty(_userSettingsFilename) || settingsXmlDocument == null)
            {
                return false;
            }
            try
            {
                string temporaryFile = _userSettingsFilename + ".tmp";
                if (File.Exists(temporaryFile))
                {
                    File.Delete(temporaryFile);
                }
                settingsXmlDocument.Save(temporaryFile);
                if (File.Exists(_userSettingsFilename))
                {
                    File.Delete(_userSettingsFilename);
                }
                File.Move(temporaryFile, _userSettingsFilename);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception: " + ex.Message);
                Trace.WriteLine(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <inheritdoc />
        public XmlDocument LoadMigrateLegacyMapSettings()
        {
            // Returns null when the migration file is missing or unreadable.
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(_legacyMapMigrationFilename);
                return document;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <inheritdoc />
        public bool SaveMigrateLegacyMapSettings(XmlDocument settingsXmlDocument)
        {
            // Same temp-file save sequence, applied to the legacy map migration file.
            if (string.IsNullOrEmpty(_legacyMapMigrationFilename) || settingsXmlDocument == null)
            {
                return false;
            }
            try
            {
                string temporaryFile = _legacyMapMigrationFilename + ".tmp";
                if (File.Exists(temporaryFile))
                {
                    File.Delete(temporaryFile);
                }
                settingsXmlDocument.Save(temporaryFile);
                if (File.Exists(_legacyMapMigrationFilename))
                {
                    File.Delete(_legacyMapMigrationFilename);
                }
                File.Move(temporaryFile, _legacyMapMigrationFilename);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception: " + ex.Message);
                Trace.WriteLine(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Load window or panel positioning settings.
        /// </summary>
        /// <param name="formName">Name of the window or panel.</param>
        /// <param name="settingsFolder">Path to the settings folder.</param>
        /// <returns>Positioning as XmlDocument</returns>
        public XmlDocument LoadPositioning(string formName, string settingsFolder)
        {
            XmlDocument document = null;
            // Path.Combine runs outside the try, so a null settingsFolder throws here instead of
            // yielding null.
            string filename = Path.Combine(settingsFolder, formName + _positioningExtension);
            try
            {
                // A missing file returns null without an exception.
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                {
                    // Opened read-only and closed explicitly once loading succeeds.
                    FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                    document = new XmlDocument();
                    document.Load(stream);
                    stream.Close();
                }
            }
            catch (Exception)
            {
                document = null;
            }
            return document;
        }

        /// <summary>
        /// Save window or panel positioning settings.
        /// </summary>
        /// <param name="formName">Name of the window or panel.</param>
        /// <param name="settingsFolder">Path to the settings folder.</param>
        /// <param name="settingsXmlDocument">XmlDocument.</param>
        /// <returns>Result.</returns>
        public bool SavePositioning(string formName, string settingsFolder, XmlDocument settingsXmlDocument)
        {
            // Built before the guard, so a null folder throws here rather than returning false.
            string filename = Path.Combine(settingsFolder, formName + _positioningExtension);
            if (string.IsNullOrEmpty(filename) || settingsXmlDocument == null)
            {
                return false;
            }
            try
            {
                string temporaryFilename = filename + ".tmp";
                if (File.Exists(temporaryFilename))
                {
                    File.Delete(temporaryFilename);
                }
                settingsXmlDocument.Save(temporaryFilename);
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                File.Move(temporaryFilename, filename);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception: " + ex.Message);
                Trace.WriteLine(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clear all positioning settings.
        /// </summary>
        /// <param name="settingsFolder">Path to the settings folder.</param>
        public void ClearAllPositionings(string settingsFolder)
        {
            // Directory.GetFiles throws for a missing folder and nothing here catches it; only
            // files ending in the positioning suffix match.
            string[] files = Directory.GetFiles(settingsFolder, "*" + _positioningExtension);
            foreach (string file in files)
            {
                // The existence check skips a file removed between listing and deletion.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Reset window positioning to default.
        /// </summary>
        /// <param name="formName">Name of the window or panel.</param>
        /// <param name="settingsFolder">Path to the settings folder.</param>
        public void ResetPositioning(string formName, string settingsFolder)
        {
            // Deleting a missing file is a no-op, so resetting a form that was never saved does
            // nothing.
            string filename = Path.Combine(settingsFolder, formName + _positioningExtension);
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }
    }
}
