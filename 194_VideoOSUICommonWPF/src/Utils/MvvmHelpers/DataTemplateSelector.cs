namespace VideoOS.UI.Common.WPF.Utils.MvvmHelpers
{
    /// <summary>
    /// The base of the template selectors that views give their view models' items: WPF's selector, which picks
    /// no template until SelectTemplate is overridden.
    /// </summary>
    public class DataTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
    }
}
