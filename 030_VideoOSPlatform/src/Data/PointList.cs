using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [CollectionDataContract(Name="PointList", Namespace="urn:calbevia-systems", ItemName="TPoint")]
    public class PointList : List<TPoint> {
    }
}
