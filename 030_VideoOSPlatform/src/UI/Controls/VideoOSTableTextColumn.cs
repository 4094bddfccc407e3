using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A column of a <see cref="VideoOSTable"/> that shows the text its Binding gives for each row.
    /// </summary>
    public class VideoOSTableTextColumn : DataGridTextColumn
    {
    }
}
