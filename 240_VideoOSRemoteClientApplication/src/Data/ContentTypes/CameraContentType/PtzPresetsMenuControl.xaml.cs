using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// The PTZ presets popup of a camera view item: the PTZ session state (its view model is a
    /// <see cref="PtzPresetsMenuViewModel"/>) above a vertical menu that <see cref="PtzMenuHelper"/> fills.
    /// </summary>
    public partial class PtzPresetsMenuControl : UserControl
    {
        public PtzPresetsMenuControl()
        {
            InitializeComponent();
        }

        public Menu PresetMenu
        {
            get { return presetMenu; }
        }
    }
}
