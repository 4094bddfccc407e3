/*
 * Hosts the access control workspace UI in a view item. The constructor resolves the event filter
 * manager and sets a hidden MainUserControl as content. Init creates a WorkspaceViewModel, shows
 * the control and registers the model with the filter manager, while Close unregisters and closes
 * the model. Nothing is visible until Init has run.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo
{
    /// <summary>
    /// Interaction logic for AccessControlWorkSpaceViewItemUserControl.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not applicable for XAML based class")]
    public partial class AccessControlWorkSpaceViewItemUserControl
    {
        private MainUserControl _mainUserControl;

        private IAccessEventFilterManagerInternal _filterManager;

        private WorkspaceViewModel _viewModel;

        private ViewItemManager _viewItemManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlWorkSpaceViewItemUserControl"/> class.
        /// </summary>
        public AccessControlWorkSpaceViewItemUserControl(ViewItemManager viewItemManager)
        {
            _viewItemManager = viewItemManager;
            // Resolved once per control; the same instance serves Register in Init and Unregister
            // in Close.
            _filterManager = NotRecommendedIoCUtils.ResolveDependency<IAccessEventFilterManagerInternal>(true);

            InitializeComponent();

            _mainUserControl = new MainUserControl();
            // Kept hidden until Init gives it a data context, so it never shows without a view
            // model.
            _mainUserControl.Visibility = Visibility.Hidden;
            Content = _mainUserControl;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "This class is required to override this property, but does not utilize it.")]
        public override bool ShowToolbar => false;

        /// <summary>
        /// Gets a value indicating whether this class utilizes the Selected method.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance uses the Selected method; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "No relevance since exception is never raised.")]
        public override bool Selectable => false;

        /// <inheritdoc/>
        public override void Init()
        {
            base.Init();
            // The flag is true when the window item's ObjectId differs from its Kind id; it is
            // passed to Register unchanged.
            var filter = WindowInformation.Window.FQID.ObjectId != WindowInformation.Window.FQID.Kind;
            _viewModel = new WorkspaceViewModel(_viewItemManager);
            _mainUserControl.DataContext = _viewModel;
            _mainUserControl.Visibility = Visibility.Visible;
            _filterManager.Register(_viewModel, filter);
        }

        /// <inheritdoc/>
        public override void Close()
        {
            base.Close();
            // The null check makes Close a no-op when Init never ran or Close already ran.
            // Unregistering comes before closing, so the filter manager drops the model before the
            // model is closed.
            if (_viewModel != null)
            {
                _filterManager.Unregister(_viewModel);
                _viewModel.Close();
                _viewModel = null;
            }
        }
    }
}
