/*
 * Checks the client's data folders before they are used: the per-user application data folder
 * always, and a common application data folder only when NativeMethods.HasBroadFileSystemAccess is
 * true. CheckAppData reads the ignore list from LowWarningIgnore.xml in the per-user folder, then
 * creates each folder and compares its free space with the model's limit. It shows
 * AppDataWarningControl when space is low or the folder is inaccessible. It then drops the models
 * that passed or failed on the path, and SaveIgnoreSettings rewrites the file from the models that
 * remain, so these steps must run in that order.
 */
using System.Xml;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.AppDataWarning;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// This class checks the directory structure
    /// </summary>
    internal class ApplicationDataPathChecker
    {
        private const string IGNORE_SETTINGS_FILENAME = "LowWarningIgnore.xml";

        /// <summary>
        /// Compared with the value NativeMethods.GetDiskFreeSpace returns for the folder; anything
        /// below it is due a LowDiskSpace warning.
        /// </summary>
        private const ulong WARNING_LIMIT_APPLICATION_DATA = 5120000;

        private const ulong WARNING_LIMIT_COMMON_APPLICATION_DATA = 5120000;

        /// <summary>
        /// Serves as the key into _models and as the Name attribute in the ignore file; an ignore
        /// entry applies only to the model with the same key.
        /// </summary>
        private const string APPLICATION_DATA = "APPLICATION_DATA";

        private const string COMMON_APPLICATION_DATA = "COMMON_APPLICATION_DATA";

        private string _applicationDataFilePath;

        /// <summary>
        /// Keyed by APPLICATION_DATA or COMMON_APPLICATION_DATA; CheckAppData removes entries, so
        /// after a call the dictionary holds only the models still below their limit.
        /// </summary>
        private Dictionary<string, AppDataWarningModel> _models = new Dictionary<string, AppDataWarningModel>();

        internal ApplicationDataPathChecker()
        {
            _applicationDataFilePath = ApplicationDataPath.BuildApplicationDataFilePath();
            var mainModel = new AppDataWarningModel(_applicationDataFilePath, WARNING_LIMIT_APPLICATION_DATA);

            _models.Add(APPLICATION_DATA, mainModel);

            // The common folder model is added only here, so without this access the checker
            // handles just the per-user folder.
            if (NativeMethods.HasBroadFileSystemAccess)
            {
                var commonApplicationDataFilePath = ApplicationDataPath.BuildCommonApplicationDataFilePath();

                var commonModel = new AppDataWarningModel(commonApplicationDataFilePath, WARNING_LIMIT_COMMON_APPLICATION_DATA);

                _models.Add(COMMON_APPLICATION_DATA, commonModel);
            }
        }

        /// <summary>
        /// Returns the Name to FilePath pairs found in Ignores/Ignore elements. A missing or
        /// unreadable file (IOException) or malformed XML (XmlException) yields an empty
        /// dictionary, so no warning is ignored.
        /// </summary>
        private Dictionary<string, string> ReadIgnoreSettings(string filename)
        {
            var result = new Dictionary<string, string>();

            var doc = new XmlDocument();
            
            try
            {
                doc.Load(filename);

                foreach (XmlNode node in doc.SelectNodes("Ignores/Ignore"))
                {
                    string name = null;
                    string value = null;
                    
                    XmlNode nameNode = node.Attributes.GetNamedItem("Name");
                    if (nameNode != null)
                    {
                        name = nameNode.InnerText;
                    }

                    XmlNode valueNode = node.Attributes.GetNamedItem("FilePath");
                    if (valueNode != null)
                    {
                        value = valueNode.InnerText;
                    }

                    // An entry needs a non-empty Name, but an empty FilePath is accepted; it then
                    // matches only a model whose FilePath is empty.
                    if (!string.IsNullOrEmpty(name) && value != null)
                    {
                        result.Add(name, value);
                    }
                }
            }
            catch (XmlException) { }
            catch (System.IO.IOException) { }

            return result;
        }

        /// <summary>
        /// Writes an Ignore element only for models whose IgnoreLowDiskSpaceWarning is set.
        /// CheckAppData removes models before calling this, so an entry survives only for a folder
        /// that is still below its limit. Any IOException is swallowed.
        /// </summary>
        private void SaveIgnoreSettings(string filename)
        {
            try
            {
                using (var writer = XmlWriter.Create(filename))
                {
                    writer.WriteStartElement("Ignores");
                    foreach (var kvp in _models)
                    {
                        if (kvp.Value.IgnoreLowDiskSpaceWarning)
                        {
                            writer.WriteStartElement("Ignore");
                            writer.WriteAttributeString("Name", kvp.Key);
                            writer.WriteAttributeString("FilePath", kvp.Value.FilePath);
                            writer.WriteEndElement();
                        }
                    }

                    writer.WriteEndElement();

                    writer.Flush();
                }
            }
            catch (System.IO.IOException) {  }
        }

        /// <summary>
        /// Shows the dialog modally for one model. A null dialog result returns false. For
        /// InvalidPath the dialog's own true or false is returned. For LowDiskSpace any non-null
        /// result returns true. Any other reason throws NotImplementedException.
        /// </summary>
        private bool ShowWarningDialog(AppDataWarningModel model, AppDataWarningModel.WarningReasons warningReason)
        {
            var dialog = new AppDataWarningControl(model);
            model.WarningReason = warningReason;

            var dialogResult = dialog.ShowDialog();

            if (dialogResult != null)
            {
                if (warningReason == AppDataWarningModel.WarningReasons.InvalidPath)
                {
                    return dialogResult.Value;
                }

                if (warningReason == AppDataWarningModel.WarningReasons.LowDiskSpace)
                {
                    return true;
                }

                throw new System.NotImplementedException("This warning reason has not been implemented");
            }

            return false;
        }


        /// <summary>
        /// Makes sure that the required folders and subfolders are available
        /// </summary>
        internal bool CheckAppData()
        {
            // Starts true and is overwritten by each dialog shown, so the value returned comes
            // from the last dialog; when no dialog is shown it stays true.
            var result = true;

            var setingsFilename = System.IO.Path.Combine(_applicationDataFilePath, IGNORE_SETTINGS_FILENAME);
            var ignoreSettings = ReadIgnoreSettings(setingsFilename);

            List<string> foldersToDelete = new List<string>();

            foreach (var kvp in _models)
            {
                // first see if we need to ignore the warning
                var ignoreWarning = false;

                string ignoreFilePath;

                // The stored path must equal the model's current FilePath exactly (ordinal string
                // compare); e.g. a stored C:\Data against a current C:\Data2 does not match, so
                // the warning appears again.
                if (ignoreSettings.TryGetValue(kvp.Key, out ignoreFilePath))
                {
                    if (kvp.Value.FilePath == ignoreFilePath)
                    {
                        ignoreWarning = true;
                        // Marking the model keeps its ignore entry when SaveIgnoreSettings
                        // rewrites the file.
                        kvp.Value.IgnoreLowDiskSpaceWarning = true;
                    }
                }
                
                try
                {
                    // Checks that all the existing directories exist and if not, creates them
                    System.IO.Directory.CreateDirectory(kvp.Value.FilePath);
                    var freeDiskSpace = NativeMethods.GetDiskFreeSpace(kvp.Value.FilePath);
                    // E.g. free space one below WarningLimit warns unless ignored, while free
                    // space exactly at the limit counts as enough.
                    if (freeDiskSpace < kvp.Value.WarningLimit)
                    {
                        if (!ignoreWarning)
                        {
                            result = ShowWarningDialog(kvp.Value, AppDataWarningModel.WarningReasons.LowDiskSpace);
                        }
                    }
                    else
                    {
                        // A folder with enough space leaves _models, so its ignore flag is not
                        // saved and a later shortage warns again.
                        foldersToDelete.Add(kvp.Key);
                    }

                }
                catch (System.UnauthorizedAccessException)
                {
                    // A failure in CreateDirectory or the free-space query is treated as an
                    // invalid path; the model is removed afterwards, so it leaves no ignore entry.
                    result = ShowWarningDialog(kvp.Value, AppDataWarningModel.WarningReasons.InvalidPath);
                    foldersToDelete.Add(kvp.Key);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    result = ShowWarningDialog(kvp.Value, AppDataWarningModel.WarningReasons.InvalidPath);
                    foldersToDelete.Add(kvp.Key);
                }
                catch (System.IO.IOException)
                {
                    result = ShowWarningDialog(kvp.Value, AppDataWarningModel.WarningReasons.InvalidPath);
                    foldersToDelete.Add(kvp.Key);
                }
            }

            // Removal waits until the loop has ended because a Dictionary cannot be changed while
            // it is being enumerated.
            foreach (var deleteFolder in foldersToDelete)
            {
                _models.Remove(deleteFolder);
            }

            // Runs even when a dialog returned false.
            SaveIgnoreSettings(setingsFilename);

            return result;
        }
    }
}
