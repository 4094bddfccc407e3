/*
 * Re-encrypts every key file with a given name found anywhere under a folder when the password
 * changes, passing each file to KeyProvider.UpdateKey. A file that fails is logged and skipped so
 * the others are still processed.
 */
using System.IO;
using System.Reflection;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.KeyManagement
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class FileSystemKeyUpdater : IKeyUpdater
    {
        private bool _inProgress;
        private readonly string _keyName;
        private string _folder;
        public string FolderPath { get => _folder; set => _folder = value; }

        public FileSystemKeyUpdater(string keyName, string folder)
        {
            _keyName = keyName;
            _folder = folder;
        }

        public void PasswordChanged(string newPassword, string oldPassword)
        {
            // A call made while a pass is still running returns at once and does nothing; the flag
            // is cleared in finally so an enumeration error cannot leave it set.
            if (_inProgress)
                return;
            _inProgress = true;
            try
            {
                foreach (var keyFile in
                    Directory.EnumerateFiles(_folder, _keyName, SearchOption.AllDirectories))
                {
                    try
                    {
                        KeyProvider.UpdateKey(newPassword, oldPassword, keyFile);
                    }
                    catch (System.Exception ex)
                    {
                        Log.Debug(MethodBase.GetCurrentMethod().Name, $"Failed to change key: {keyFile}");
                        Log.Exception(ex);
                    }
                }
            }
            finally
            {
                _inProgress = false;
            }
        }
    }
}
