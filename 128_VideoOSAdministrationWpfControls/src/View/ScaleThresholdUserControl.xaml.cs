namespace VideoOS.Administration.WpfControls.View
{
    /// <summary>
    /// Interaction logic for ScaleThresholdUserControl.xaml
    /// </summary>
    public partial class ScaleThresholdUserControl
    {
        /// <summary>
        /// XAML declares only an empty Grid.
        /// </summary>
        public ScaleThresholdUserControl()
        {
            InitializeComponent();
        }
    }
}
