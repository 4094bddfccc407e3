/*
 * Builds and parses the text of configuration item paths, keeping the item type, parent item type,
 * id and folder flag together with that text. The Create methods build each shape, and CreatePath
 * turns text back into the same shapes; ExtractIdFromPath relies on it. Instances never change
 * after they are built.
 */
using System;
using System.Globalization;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The path of a configuration item: "/" for the system, "/CameraFolder" for a folder of the
    /// system, "Camera[id]" for an item and "Hardware[id]/CameraFolder" for a folder of an item
    /// (its Id is then the owner's id).
    /// </summary>
    public class ConfigurationItemPath
    {
        /// <summary>
        /// Item types that the server names in code.
        /// </summary>
        public static class ItemTypes
        {
            public const string System = "System";
            public const string Storage = "Storage";
            public const string StorageFolder = "StorageFolder";
            public const string StorageInformation = "StorageInformation";
            public const string ArchiveStorageFolder = "ArchiveStorageFolder";
            public const string RecordingServer = "RecordingServer";
            public const string Hardware = "Hardware";
            public const string Task = "Task";
            public const string InvokeInfo = "InvokeInfo";
        }

        /// <summary>
        /// The constructor does not check the parts against the text; the Create methods keep them
        /// consistent.
        /// </summary>
        public ConfigurationItemPath(bool isFolder, string parentItemType, string itemType, string id, string text)
        {
            IsFolder = isFolder;
            ParentItemType = parentItemType;
            ItemType = itemType;
            Id = id;
            Text = text;
        }

        public bool IsFolder { get; }

        public string ParentItemType { get; }

        public string ItemType { get; }

        public string Id { get; }

        public string Text { get; }

        public static ConfigurationItemPath CreateSystemPath()
        {
            // The system path has empty parent item type and id, and "/" as its text.
            return new ConfigurationItemPath(false, String.Empty, ItemTypes.System, String.Empty, "/");
        }

        public static ConfigurationItemPath CreateSystemFolderPath(string folderItemType)
        {
            return new ConfigurationItemPath(true, ItemTypes.System, folderItemType, String.Empty, "/" + folderItemType);
        }

        public static ConfigurationItemPath CreateItemPath(string itemType, string id)
        {
            // Example: ("Camera", "abc") gives "Camera[abc]", with an empty parent item type.
            return new ConfigurationItemPath(false, String.Empty, itemType, id, String.Format(CultureInfo.InvariantCulture, "{0}[{1}]", itemType, id));
        }

        public static ConfigurationItemPath CreateFolderPath(string parentItemType, string parentId, string folderItemType)
        {
            // Example: ("Hardware", "h1", "CameraFolder") gives "Hardware[h1]/CameraFolder", with
            // Id "h1" and ParentItemType "Hardware".
            return new ConfigurationItemPath(true, parentItemType, folderItemType, parentId,
                String.Format(CultureInfo.InvariantCulture, "{0}[{1}]/{2}", parentItemType, parentId, folderItemType));
        }

        public static ConfigurationItemPath CreateFolderPath(ConfigurationItemPath parentPath, string folderItemType)
        {
            // The parent is recognised as the system by its text, so a folder directly under "/"
            // takes the "/X" form.
            if (parentPath.Text == "/")
                return CreateSystemFolderPath(folderItemType);
            return CreateFolderPath(parentPath.ItemType, parentPath.Id, folderItemType);
        }

        /// <summary>
        /// Parses a path's text; null for null or empty text.
        /// </summary>
        public static ConfigurationItemPath CreatePath(string text)
        {
            if (String.IsNullOrEmpty(text))
                return null;
            if (text == "/")
                return CreateSystemPath();
            // Everything after the leading slash becomes the folder type, including any further
            // slashes.
            if (text[0] == '/')
                return CreateSystemFolderPath(text.Substring(1));
            // The id lies between the first '[' and the first ']' after it. A start of -1 (no '[')
            // or 0 (empty item type) is rejected.
            int start = text.IndexOf('[');
            int end = text.IndexOf(']', start + 1);
            if (start <= 0 || end < 0)
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid path: {0}", text), nameof(text));
            string itemType = text.Substring(0, start);
            string id = text.Substring(start + 1, end - start - 1);
            // Example: "Camera[abc]" has start 6 and end 10, and the length is 11, so the ']' is
            // last and an item path with id "abc" results.
            if (end == text.Length - 1)
                return CreateItemPath(itemType, id);
            // After ']' there must be a '/' and at least one more character, so "Hardware[h1]/"
            // and "Hardware[h1]x" are rejected.
            if (text[end + 1] != '/' || end + 2 == text.Length)
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid path: {0}", text), nameof(text));
            return CreateFolderPath(itemType, id, text.Substring(end + 2));
        }

        /// <summary>
        /// The id between the last brackets of a path's text, or an empty string.
        /// </summary>
        public static string ExtractIdFromPath(string text)
        {
            // Null or empty text gives an empty string, as do "/" and system folder paths, whose
            // Id is empty. Malformed text throws from CreatePath.
            return CreatePath(text)?.Id ?? String.Empty;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
