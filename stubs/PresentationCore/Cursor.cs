// Stand-in for WPF's PresentationCore, which Mono lacks: the cursor that the client's (240) content holder toolbar
// keeps a field of (its drag cursor), so that the toolbar view, and the content holders that hold it, load. Nothing is
// shown here.
namespace System.Windows.Input
{
    public class Cursor
    {
    }
}
