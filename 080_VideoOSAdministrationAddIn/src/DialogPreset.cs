using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Lists a PTZ camera's presets for a patrolling profile: several to add as positions, or one
    /// (singleSelection) for a position or the end position. The callers' third value (always true)
    /// says nothing readable from them and is not used.
    /// </summary>
    public class DialogPreset : DialogPickerBase
    {
        private readonly ListBox listPresets = new ListBox { DisplayMember = "Name", IntegralHeight = false };

        public DialogPreset(Device device, ImageList imageList, bool showPresets) : this(device, imageList, showPresets, false)
        {
        }

        public DialogPreset(Device device, ImageList imageList, bool showPresets, bool singleSelection)
        {
            Text = device.Name;
            listPresets.SelectionMode = singleSelection ? SelectionMode.One : SelectionMode.MultiExtended;
            listPresets.Items.AddRange(device.Presets.Cast<object>().ToArray());
            SetContent(listPresets, new Size(300, 320));
        }

        public IEnumerable<PtzPreset> SelectedPresets
        {
            get { return listPresets.SelectedItems.Cast<PtzPreset>().ToList(); }
        }

        public PtzPreset SelectedPreset
        {
            get { return listPresets.SelectedItem as PtzPreset; }
        }
    }
}
