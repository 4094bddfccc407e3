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

    /// <summary>
    /// The stack panel, image, check box, tool bar and context menu that the client's (240) drag window, slide-up panel, view item check
    /// box and content holder toolbar and the admin client's storage details control (128) keep fields of, so that the types that hold those
    /// (the content holders of every view item plug-in) load in whichever order the tests touch them.
    /// </summary>
    public class StackPanel
    {
    }

    public class Image
    {
    }

    public class CheckBox
    {
    }

    public class ToolBar
    {
    }

    public class ContextMenu
    {
    }
}

namespace System.Windows.Shapes
{
    /// <summary>
    /// The path (a drawn shape) that the client's (240) content holder toolbar keeps a field of.
    /// </summary>
    public class Path
    {
    }
}

namespace System.Windows
{
    /// <summary>
    /// The resource dictionary that the client's (240) theme controller and 194's front page model keep fields of, so
    /// that the client's controller manager, which holds them, loads.
    /// </summary>
    public class ResourceDictionary
    {
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// The storyboard that 194's front page window keeps a field of.
    /// </summary>
    public class Storyboard
    {
    }
}
