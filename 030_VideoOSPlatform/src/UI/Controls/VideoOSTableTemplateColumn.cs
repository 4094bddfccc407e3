using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A column of a <see cref="VideoOSTable"/> that shows each row through its CellTemplate.
    /// </summary>
    public class VideoOSTableTemplateColumn : DataGridTemplateColumn
    {
    }
}
