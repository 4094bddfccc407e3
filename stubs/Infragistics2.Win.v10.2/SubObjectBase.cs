// Stand-in for Infragistics.Shared.SubObjectBase: the base of the Infragistics sub-objects (here the
// appearance) whose ForceApplyResources the designer code sets through it.
namespace Infragistics.Shared
{
    public class SubObjectBase
    {
        public string ForceApplyResources { get; set; }
    }
}
