// Stand-in for WPF's PresentationCore (System.Windows.Media), which Mono lacks. It declares the image
// types that WinForms code reaches through shared classes: UIConnectionInfo keeps its logo as an
// ImageSource and the WinForms login dialog reads it as a BitmapSource. No image is ever made here,
// so both stay empty.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    /// <summary>
    /// Base of the WPF image types.
    /// </summary>
    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>
    /// A WPF bitmap image.
    /// </summary>
    public abstract class BitmapSource : ImageSource
    {
    }

    /// <summary>
    /// A WPF bitmap image read from a URI (the carousel plug-in's content holder keeps its type icon as one).
    /// </summary>
    public class BitmapImage : BitmapSource
    {
    }
}
