// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Diagnostics.Tools.Core.MVVM.HardwareInfo
{
    /// <summary>A fixed disk of a site: its size and free space.</summary>
    [DataContract]
    public class DiskViewModel
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public long TotalSize { get; set; }
        [DataMember] public long FreeSpace { get; set; }
        public string FreeSpaceText => string.Format("{0:0.0} GB free", FreeSpace / 1073741824.0);
        public string TotalSizeText => string.Format("{0:0.0} GB", TotalSize / 1073741824.0);
        public override string ToString() { return Name; }
    }
}

namespace VideoOS.Diagnostics.Tools.Core.MVVM
{
    /// <summary>The running processes that a minidump can be taken of, filtered by name.</summary>
    public class ProcessesListViewModel
    {
        public static ProcessesListViewModel Instance { get; } = new ProcessesListViewModel();

        string[] _all = new string[0];

        public ObservableCollection<string> Processes { get; } = new ObservableCollection<string>();

        public void GetAndDisplayCurrentProcesses()
        {
            _all = Process.GetProcesses().Select(p => p.ProcessName).Distinct().OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToArray();
            FindProcesses(string.Empty);
        }

        public void FindProcesses(string text)
        {
            Processes.Clear();
            foreach (var name in _all.Where(n => string.IsNullOrEmpty(text) || n.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
                Processes.Add(name);
        }
    }
}

namespace VideoOS.Diagnostics.Tools.Core.Collections { }
namespace VideoOS.Diagnostics.Tools.Core.IO { }
namespace VideoOS.Diagnostics.Tools.Core.MEF_Helpers { }
