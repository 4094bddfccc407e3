using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [CollectionDataContract(Name="SnapshotList", Namespace="urn:calbevia-systems", ItemName="Snapshot")]
    public class SnapshotList : List<Snapshot> {
    }
}
