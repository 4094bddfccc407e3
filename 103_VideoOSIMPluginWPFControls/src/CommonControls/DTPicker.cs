using System.Windows.Controls;

namespace VideoOS.IM.Plugin.WPFControls.CommonControls
{
    /// <summary>
    /// The date picker of the incident forms (start and end of incidents, sequences and calls).
    /// </summary>
    public class DTPicker : DatePicker
    {
    }
}
