/*
 * Pairs an IViewGroupInfo with an IViewGroupData; both start null and must be assigned before use.
 */
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    public class ViewGroup : IViewGroup
    {
        public IViewGroupInfo ViewGroupInfo { get; set; } = null!;
        public IViewGroupData ViewGroupData { get; set; } = null!;
    }
}
