using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [CollectionDataContract(Name="ReferenceList", Namespace="urn:calbevia-systems", ItemName="Reference")]
    public class ReferenceList : List<Reference> {
    }
}
