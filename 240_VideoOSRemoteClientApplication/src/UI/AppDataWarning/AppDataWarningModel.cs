/*
 * Holds the state behind the app-data warning dialog: the checked path, a warning limit, the
 * reason shown and the user's choice to ignore the warning. The constructor fixes the path and the
 * limit. Text, WarningReason and IgnoreLowDiskSpaceWarning go through SetProperty, so the bound
 * view and the control's handler can follow them. The control reacts to a WarningReason change by
 * writing Text back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.AppDataWarning
{
    public class AppDataWarningModel : ViewModelBase
    {
        private string _text;
        public enum WarningReasons
        {
            Unknown = 0,
            LowDiskSpace = 1,
            InvalidPath = 2
        }

        // Constructor
        public AppDataWarningModel(string filePath, ulong warningLimit)
        {
            FilePath = filePath;
            // A null or empty path falls back to the current working directory; if that lookup is
            // denied, the exception is swallowed and FilePath keeps the value passed in.
            if (string.IsNullOrEmpty(FilePath))
            {
                try
                {
                    FilePath = Directory.GetCurrentDirectory();
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            WarningLimit = warningLimit;
            IgnoreLowDiskSpaceWarning = false;
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                SetProperty(ref _text, value);
            }
        }

        public BitmapSource Image
        {
            get
            {
                // A new BitmapSource is built from the system warning icon on every read;
                // Int32Rect.Empty takes the whole icon.
                return Imaging.CreateBitmapSourceFromHIcon(
                    SystemIcons.Warning.Handle,
                    System.Windows.Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            }
        }

        private bool _ignoreLowDiskSpaceWarning;
        public bool IgnoreLowDiskSpaceWarning
        {
            get
            {
                return _ignoreLowDiskSpaceWarning;
            }
            set
            {
                SetProperty(ref _ignoreLowDiskSpaceWarning, value);
            }
        }

        private WarningReasons _warningReason;
        public WarningReasons WarningReason
        {
            get
            {
                return _warningReason;
            }
            set
            {
                SetProperty(ref _warningReason, value);
            }
        }

        private string _filePath;
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            // Set only from the constructor, without change notification.
            private set { _filePath = value;  }
        }

        private ulong _warningLimit;
        public ulong WarningLimit
        {
            get
            {
                return _warningLimit;
            }
            private set { _warningLimit = value; }
        }
    }
}
