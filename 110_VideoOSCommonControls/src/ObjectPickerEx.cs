using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Interop.ObjectPicker;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// An object of the directory that the object picker gives: its name, its ADs path and its class
    /// (user, group, computer).
    /// </summary>
    public class DirectoryObject
    {
        public DirectoryObject(string name, string path, string className)
        {
            Name = name;
            Path = path;
            ClassName = className;
        }

        public string Name { get; }

        public string Path { get; }

        public string ClassName { get; }
    }

    /// <summary>
    /// The Windows object picker, over its COM interop.
    /// </summary>
    public class ObjectPickerEx
    {
        // The picker's scope: this computer and the domain it is joined to; its filter: users.
        private const uint ScopeTypeTargetComputer = 0x1;
        private const uint ScopeTypeUplevelJoinedDomain = 0x2;
        private const uint FilterUsers = 0x2;

        /// <summary>
        /// Lets the user pick one user of this computer or its domain; null when none was picked.
        /// </summary>
        public static DirectoryObject[] ShowUserObjectPicker(IWin32Window owner)
        {
            CADObjectPickerClass picker = new CADObjectPickerClass
            {
                ScopeTypeFlags = ScopeTypeTargetComputer | ScopeTypeUplevelJoinedDomain,
                UplevelFilterFlags_Both = FilterUsers,
                DownLevelFilterFlags = FilterUsers
            };
            picker.InvokeDialog(owner == null ? 0 : owner.Handle.ToInt32());
            DirectoryObject[] picked = ((IEnumerable)picker.ADObjectsColl).Cast<CADObjectInfo>()
                .Select(info => new DirectoryObject(info.Name, info.ADPath, info.Class))
                .ToArray();
            return picked.Length == 0 ? null : picked;
        }
    }
}
