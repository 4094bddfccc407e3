/*
 * Hosts the WPF investigations view inside a Windows Forms panel through an ElementHost and
 * exposes it as an IUserControl. The constructor builds the view, creates its view model on the
 * view's dispatcher and sets it as the data context. After that, every lifecycle call and the
 * ServerParams property are forwarded to that view model. Configuration changes raised by the view
 * model come back out as ConfigurationChangedByUser.
 */
using VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.Investigations;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using System;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls
{
    public partial class InvestigationsHostUserControl : BasePanelControl, IUserControl
    {
        public IServerParams ServerParams
        {
            get
            {
                return _investigationsViewModel.ServerParams;
            }
            set
            {
                _investigationsViewModel.ServerParams = value;
            }
        }

        public IParentUserControl ParentUserControl { get; set; }

        public event EventHandler ConfigurationChangedByUser;

        private readonly Mode _mode;
        private Investigations.InvestigationsViewModel _investigationsViewModel;

        public InvestigationsHostUserControl(Mode mode)
        {
            InitializeComponent();
            // Makes the resource lookups for this control use the UI culture of the thread that
            // constructs it.
            InvestigationsControlsResources.Culture = Thread.CurrentThread.CurrentUICulture;
            _mode = mode;

            InvestigationsView investigationsView = new InvestigationsView();
            // The view's dispatcher ties the view model to the WPF thread that owns the view.
            investigationsView.DataContext = _investigationsViewModel = new InvestigationsViewModel(investigationsView.Dispatcher);
            _investigationsWpfHost.Child = investigationsView;
            _investigationsViewModel.ServerConfigurationChangeOccurred += InvestigationsViewModelServerConfigurationChangeOccurred;
        }

        public void FillContent(VideoOS.Platform.Item item)
        {
            // Only filling is guarded. An exception here is logged and swallowed, whereas the
            // other forwarders let exceptions propagate.
            try
            {
                _investigationsViewModel.FillContent(item);
            }
            catch (Exception ex)
            {
                MobileDefinition.Log.Exception(ex);
            }
        }

        public void UpdateItem(VideoOS.Platform.Item item)
        {
            _investigationsViewModel.UpdateItem(item);
        }

        public void ClearContent()
        {
            _investigationsViewModel.ClearContent();
        }

        public void InitDefaultValues()
        {
            _investigationsViewModel.InitDefaultValues();
        }

        public void OnActivated()
        {
            _investigationsViewModel.OnActivated();
        }

        public void OnDeactivated()
        {
            _investigationsViewModel.OnDeactivated();
        }

        public void Deinit()
        {
            ;
        }

        public bool ValidateData()
        {
            return _investigationsViewModel.ValidateData();
        }

        public override bool ValidateChildren()
        {
            // Short-circuits, so the view model is validated only when the base controls pass.
            return base.ValidateChildren() && _investigationsViewModel.ValidateData();
        }

        private void InvestigationsViewModelServerConfigurationChangeOccurred(object sender, EventArgs e)
        {
            // With no subscriber nothing is raised, and the original sender and arguments pass
            // through unchanged.
            if (ConfigurationChangedByUser != null) ConfigurationChangedByUser(sender, e);
        }
    }
}
