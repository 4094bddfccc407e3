using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// A picker dialog that offers one choice of several as option buttons; only the options that
    /// the caller enables are shown, and the first shown is chosen until the caller sets another.
    /// </summary>
    public class DialogChoice<T> : DialogPickerBase
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
        private readonly Dictionary<T, RadioButton> options = new Dictionary<T, RadioButton>();

        protected DialogChoice()
        {
            SetContent(panel, new Size(320, 170));
        }

        protected void AddOption(T value, string text, bool shown)
        {
            if (!shown)
                return;
            RadioButton option = new RadioButton { Text = text, AutoSize = true, Checked = options.Count == 0 };
            options[value] = option;
            panel.Controls.Add(option);
        }

        protected T Selected
        {
            get { return options.First(o => o.Value.Checked).Key; }
            set
            {
                RadioButton option;
                if (options.TryGetValue(value, out option))
                    option.Checked = true;
            }
        }
    }
}
