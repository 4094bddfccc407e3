using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SELRANO.Calbevia.UI.CustomControl
{
    /// <summary>
    /// Tiles video viewers in a grid. Each viewer is wrapped in a panel with a bar holding its
    /// name, a microphone button, a push-to-talk speaker button and a combo of PTZ presets; the
    /// wrapper's Tag is a List&lt;object&gt; whose first element is the viewer, so handlers of
    /// ControlRemoved find the viewer there.
    /// </summary>
    public class VideoControl : Panel
    {
        private const int BarHeight = 24;

        /// <summary>The microphone button of a viewer was clicked; sender is the viewer.</summary>
        public event EventHandler MicButtonClicked;
        /// <summary>The speaker button of a viewer was pressed; sender is the viewer.</summary>
        public event EventHandler speakerButtonMouseDown;
        /// <summary>The speaker button of a viewer was released; sender is the viewer.</summary>
        public event EventHandler speakerButtonMouseUp;
        /// <summary>A preset was chosen in a viewer's combo; sender is the preset.</summary>
        public event EventHandler comboPresetSelectionChanged;

        /// <summary>
        /// Adds the viewer in a new wrapper; the microphone and speaker buttons show only where the
        /// camera has them, the preset combo only where it has presets.
        /// </summary>
        public void AddControl(Control viewer, string name, bool hasMic, bool hasSpeaker, object[] presetItems)
        {
            Panel wrapper = new Panel { BackColor = Color.Black };
            Panel bar = new Panel { Dock = DockStyle.Top, Height = BarHeight, BackColor = Color.FromArgb(40, 40, 40) };
            Label nameLabel = new Label { Dock = DockStyle.Fill, Text = name, ForeColor = Color.White, TextAlign = ContentAlignment.MiddleLeft };
            bar.Controls.Add(nameLabel);

            if (presetItems != null && presetItems.Length > 0)
            {
                ComboBox presets = new ComboBox { Dock = DockStyle.Right, Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
                presets.Items.AddRange(presetItems);
                presets.SelectedIndexChanged += (s, e) =>
                {
                    if (presets.SelectedItem != null)
                    {
                        comboPresetSelectionChanged?.Invoke(presets.SelectedItem, EventArgs.Empty);
                    }
                };
                bar.Controls.Add(presets);
            }
            if (hasSpeaker)
            {
                Button speaker = new Button { Dock = DockStyle.Right, Width = BarHeight, Text = "T", FlatStyle = FlatStyle.Flat, ForeColor = Color.White };
                speaker.MouseDown += (s, e) => speakerButtonMouseDown?.Invoke(viewer, EventArgs.Empty);
                speaker.MouseUp += (s, e) => speakerButtonMouseUp?.Invoke(viewer, EventArgs.Empty);
                bar.Controls.Add(speaker);
            }
            if (hasMic)
            {
                Button mic = new Button { Dock = DockStyle.Right, Width = BarHeight, Text = "M", FlatStyle = FlatStyle.Flat, ForeColor = Color.White };
                mic.Click += (s, e) => MicButtonClicked?.Invoke(viewer, EventArgs.Empty);
                bar.Controls.Add(mic);
            }

            viewer.Dock = DockStyle.Fill;
            wrapper.Controls.Add(viewer);
            wrapper.Controls.Add(bar);
            wrapper.Tag = new List<object> { viewer, nameLabel };
            Controls.Add(wrapper);
            Controls.SetChildIndex(wrapper, 0);
            PerformLayout();
        }

        /// <summary>
        /// Removes the wrapper of the viewer, which raises ControlRemoved with the wrapper.
        /// </summary>
        public void RemoveControl(Control viewer)
        {
            Control wrapper = FindWrapper(viewer);
            if (wrapper != null)
            {
                Controls.Remove(wrapper);
                PerformLayout();
            }
        }

        public void setNameText(Control viewer, string name)
        {
            Control wrapper = FindWrapper(viewer);
            if (wrapper != null)
            {
                ((Label)((List<object>)wrapper.Tag)[1]).Text = name;
            }
        }

        private Control FindWrapper(Control viewer)
        {
            foreach (Control wrapper in Controls)
            {
                List<object> data = wrapper.Tag as List<object>;
                if (data != null && data[0] == viewer)
                {
                    return wrapper;
                }
            }
            return null;
        }

        /// <summary>
        /// Lays the wrappers out in the smallest square grid that holds them all.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int count = Controls.Count;
            if (count == 0)
            {
                return;
            }
            int columns = (int)Math.Ceiling(Math.Sqrt(count));
            int rows = (int)Math.Ceiling(count / (double)columns);
            int width = ClientSize.Width / columns;
            int height = ClientSize.Height / rows;
            for (int i = 0; i < count; i++)
            {
                Controls[i].Bounds = new Rectangle((i % columns) * width, (i / columns) * height, width, height);
            }
        }
    }
}
