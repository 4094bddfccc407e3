using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewItemAddIn;
using VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn.Resources;
using VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn;

namespace VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn
{
    /// <summary>
    /// Interaction logic for LPRAddInPropertiesUserControl.xaml
    /// </summary>
    public partial class LPRAddInPropertiesUserControl : ViewItemAddInPropertiesUserControlBase
    {
        private ViewItemAddInDefinition _viewItemAddInDefinition;
        private LPRAddInConfiguration _lprAddInConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="LPRAddInPropertiesUserControl"/> class.
        /// </summary>
        public LPRAddInPropertiesUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the preferred size of the properties user control.
        /// Height = 0 : Height will automatically fill the bounds of the parent container
        /// Width = 0 : Width will automatically fill the bounds of the parent container
        /// Height or Width can be set to any value greater than zero to specify the exact size in pixels of the property elements bounding box.
        /// </summary>
        /// <value>The size of the preferred.</value>
        public override Size PreferredSize
        {
            // A width of 0 fills the parent's width, while the height is fixed at 88 pixels,
            // enough for the three rows of video source, checkbox and list order.
            get { return new Size(0, 88); }
        }

        /// <summary>
        /// This method is called when the user has selected the view item add-in from a list of existing view item add-ins
        /// The ViewItemAddInDefinition parameter contains the last saved configuration of the view item add-in
        /// The ViewItem parameter (optional) contains a reference to the owning ViewItem (if appropriate for this view item add-in and view item)
        /// </summary>
        public override void Init(ViewItemAddInDefinition viewItemAddInDefinition, ViewItemBase viewItem)
        {
            _viewItemAddInDefinition = viewItemAddInDefinition;
            // The configuration is parsed once here, and every handler below edits this copy and
            // writes it back, so Init must run before the control loads.
            _lprAddInConfiguration = new LPRAddInConfiguration(viewItemAddInDefinition.Configuration);
        }

        /// <summary>
        /// Cleanup pending actions when the user exits the add-in configuration process due to cancel request or completed configuration
        /// </summary>
        public override void Close()
        {
        }

        private void ViewItemAddInPropertiesUserControlBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The values are pushed to the controls only on Loaded, so Init has already supplied
            // the configuration by then.
            _videoSourceNameTextBox.Text = _lprAddInConfiguration.VideoSourceName;
            _showListPropertiesCheckBox.IsChecked = _lprAddInConfiguration.ShowListProperties;
            // Index 0 is the normal order and 1 the reverse, matching the order of the two
            // ComboBoxItems in the XAML.
            _reverseListOrderComboBox.SelectedIndex = _lprAddInConfiguration.ReverseListOrder ? 1 : 0;
        }

        private void _selectVideoSource_Click(object sender, RoutedEventArgs e)
        {
            var videoSourceInfo = SelectVideoSourceDialog.DoShowDialog();
            if (videoSourceInfo != null)
            {
                _videoSourceNameTextBox.Text = videoSourceInfo.Name;
                // Id, name and site id are stored together so the saved configuration never mixes
                // one source's id with another's name.
                _lprAddInConfiguration.VideoSourceId = videoSourceInfo.Id;
                _lprAddInConfiguration.VideoSourceName = videoSourceInfo.Name;
                _lprAddInConfiguration.VideoSourceSiteId = videoSourceInfo.SiteId;
                // Each change is serialized back right away, so the definition already holds the
                // new state whether the dialog is completed or cancelled.
                _viewItemAddInDefinition.Configuration = _lprAddInConfiguration.Serialize();
            }
        }

        private void _showListPropertiesCheckBox_OnCheckedChanged(object sender, RoutedEventArgs e)
        {
            // A null IsChecked, the indeterminate state, is treated as unchecked.
            var value = _showListPropertiesCheckBox.IsChecked.GetValueOrDefault();
            // Setting IsChecked in Loaded raises Checked again, so comparing first skips a
            // needless re-serialize when nothing changed.
            if (_lprAddInConfiguration.ShowListProperties != value)
            {
                _lprAddInConfiguration.ShowListProperties = value;
                _viewItemAddInDefinition.Configuration = _lprAddInConfiguration.Serialize();
            }
        }

        private void _reverseListOrderComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any index other than 1, including -1 for no selection, means normal order.
            var value = _reverseListOrderComboBox.SelectedIndex == 1;
            if (_lprAddInConfiguration.ReverseListOrder != value)
            {
                _lprAddInConfiguration.ReverseListOrder = value;
                _viewItemAddInDefinition.Configuration = _lprAddInConfiguration.Serialize();
            }
        }
    }
}
