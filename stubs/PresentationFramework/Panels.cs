// Stand-in for WPF's PresentationFramework (System.Windows.Controls), which Mono lacks: the canvas, label and separator that the
// video wall plug-in's (100) monitor and wall control keep fields of, and the content control that its monitor derives from, so that its plug-in assembly loads. Nothing is
// shown here.
namespace System.Windows.Controls
{
    public class Canvas
    {
    }

    public class ContentControl
    {
    }

    public class Label
    {
    }

    public class Separator
    {
    }
}
