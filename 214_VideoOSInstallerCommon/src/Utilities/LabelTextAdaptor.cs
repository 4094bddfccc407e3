using System.Windows.Forms;

namespace VideoOS.Installer.Common.Utilities
{
    /// <summary>
    /// Adapter class to shrink a Label's font until its text fits within the label's preset size. Example of usage:
    /// <example><![CDATA[
    ///     var textAdaption = new LabelTextAdaptor(label);
    ///     label.Text = "short or long string...";
    ///     textAdaption.AdaptingFontSize();
    ///     ]]></example>
    /// </summary>
    public class LabelTextAdaptor
    {
        private Label _label { get; }

        public LabelTextAdaptor(Label label)
        {
            _label = label;
        }

        public void AdaptingFontSize()
        {
            // The 1pt floor ends the recursion even when the text never fits.
            if (_label != null && _label.Font.Size > 1f)
            {
                System.Drawing.Size fontsize = TextRenderer.MeasureText(_label.Text, _label.Font, _label.Size, TextFormatFlags.WordBreak);
                if (fontsize.Width > _label.Size.Width || fontsize.Height > _label.Size.Height)
                {
                    // Each call shrinks the font by 1pt and measures again. For example, a 12pt
                    // font that fits at 9pt takes three recursive calls.
                    _label.Font = new System.Drawing.Font(_label.Font.Name, _label.Font.Size - 1f, _label.Font.Style);
                    AdaptingFontSize();
                }
            }
        }
    }
}
