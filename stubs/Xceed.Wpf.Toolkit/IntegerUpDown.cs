// Stand-in for Xceed's Extended WPF Toolkit: the integer up-down box that 237's XAML places
// (xctk:IntegerUpDown); a text box that its views filter to digits.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A box for an integer.
    /// </summary>
    public class IntegerUpDown : TextBox
    {
    }
}
