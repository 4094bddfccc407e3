using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VideoOS.Platform.Proxy.ConfigApi
{
    /// <summary>
    /// A Configuration API path taken apart: "Camera[id]" (an item), "/CameraFolder" (a top folder),
    /// "Hardware[id]/MicrophoneFolder" (the folder of an item) or "/" (the system).
    /// </summary>
    public class ConfigurationItemPath
    {
        private static readonly Regex ItemRegex = new Regex(@"^(?<type>[^\[/]+)\[(?<id>[^\]]*)\](/(?<child>.+))?$");

        public ConfigurationItemPath(string path)
        {
            path = path ?? "";
            Match match = ItemRegex.Match(path);
            if (match.Success)
            {
                Id = match.Groups["id"].Value;
                if (match.Groups["child"].Success)
                {
                    ParentItemType = match.Groups["type"].Value;
                    ItemType = match.Groups["child"].Value;
                }
                else
                {
                    ItemType = match.Groups["type"].Value;
                }
            }
            else
            {
                ItemType = path.TrimStart('/');
                Id = "";
            }
        }

        public ConfigurationItemPath(string itemType, string id)
        {
            ItemType = itemType;
            Id = id ?? "";
        }

        public ConfigurationItemPath(string itemType, Guid id)
            : this(itemType, id == Guid.Empty ? "" : id.ToString())
        {
        }

        /// <summary>The type of the item, or of the folder.</summary>
        /// <summary>
        /// The path of the configuration item of an FQID, e.g. "Camera[id]".
        /// </summary>
        public ConfigurationItemPath(FQID fqid)
            : this(VideoOS.Platform.ConfigurationItems.Factory.CreatePath(fqid))
        {
        }

        /// <summary>
        /// The path of a folder of the given type under an item, e.g. "Camera[id]/StreamFolder".
        /// </summary>
        public ConfigurationItemPath(ConfigurationItemPath parent, string folderItemType)
        {
            if (parent == null)
                throw new ArgumentNullException(nameof(parent));
            ParentItemType = parent.ItemType;
            Id = parent.Id;
            ItemType = folderItemType;
        }

        /// <summary>
        /// Parses a configuration path.
        /// </summary>
        public static ConfigurationItemPath CreatePath(string path)
        {
            return new ConfigurationItemPath(path);
        }

        public string ItemType { get; }

        /// <summary>The id of the item, or of the item that owns the folder; empty for a top folder.</summary>
        public string Id { get; }

        /// <summary>The type of the item that owns the folder; null when the path is not a folder of an item.</summary>
        public string ParentItemType { get; }

        /// <summary>True for a folder path.</summary>
        public bool IsFolder
        {
            get { return ParentItemType != null || string.IsNullOrEmpty(Id); }
        }

        /// <summary>The path put together again.</summary>
        public string Path
        {
            get
            {
                if (ParentItemType != null)
                    return string.Format(CultureInfo.InvariantCulture, "{0}[{1}]/{2}", ParentItemType, Id, ItemType);
                if (string.IsNullOrEmpty(Id))
                    return "/" + ItemType;
                return string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", ItemType, Id);
            }
        }

        /// <summary>
        /// The path as text.
        /// </summary>
        public string Text
        {
            get { return Path; }
        }

        public override string ToString()
        {
            return Path;
        }
    }
}
