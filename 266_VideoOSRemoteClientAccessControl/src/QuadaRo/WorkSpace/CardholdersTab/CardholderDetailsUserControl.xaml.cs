namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace.CardholdersTab
{
    /// <summary>
    /// The selected cardholder's name, roles and properties, and the button that shows its events.
    /// </summary>
    public partial class CardholderDetailsUserControl
    {
        public CardholderDetailsUserControl()
        {
            InitializeComponent();
        }
    }
}
