using System.IO;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.IO
{
    /// <summary>
    /// What a node of the <see cref="FolderBrowserTreeView"/> shows: its text, the path it stands for
    /// (empty for nodes that are no folder), its icon, and whether it may have sub folders.
    /// </summary>
    public abstract class DisplayInfo
    {
        protected DisplayInfo(string displayText, string fullPath, bool mightHaveChildren)
        {
            DisplayText = displayText;
            FullPath = fullPath;
            MightHaveChildren = mightHaveChildren;
        }

        public string DisplayText { get; }

        public string FullPath { get; }

        public bool MightHaveChildren { get; }

        public ImageSource IconCollapsed { get; set; }
    }

    /// <summary>
    /// A drive, shown by its name (such as "C:\").
    /// </summary>
    public class DriveDisplayInfo : DisplayInfo
    {
        public DriveDisplayInfo(DriveInfo driveInfo)
            : base(driveInfo.Name, driveInfo.Name, true)
        {
            DriveInfo = driveInfo;
        }

        public DriveInfo DriveInfo { get; }
    }

    /// <summary>
    /// A folder, shown by the display name given.
    /// </summary>
    public class DirectoryDisplayInfo : DisplayInfo
    {
        public DirectoryDisplayInfo(DirectoryInfo directoryInfo, string displayName)
            : base(displayName, directoryInfo.FullName, true)
        {
            DirectoryInfo = directoryInfo;
        }

        public DirectoryInfo DirectoryInfo { get; }
    }

    /// <summary>
    /// A node that is no folder, such as an error message.
    /// </summary>
    public class CustomDisplayInfo : DisplayInfo
    {
        public CustomDisplayInfo(string displayText)
            : base(displayText, string.Empty, false)
        {
        }
    }
}
