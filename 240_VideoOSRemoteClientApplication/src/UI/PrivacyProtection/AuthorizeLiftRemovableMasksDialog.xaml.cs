using System;
using System.Windows;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.UI.Settings;
using VideoOS.Common.Login;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.UI.PrivacyProtection
{
    /// <summary>
    /// <see cref="AuthorizeLiftRemovableMasksDialog"/> lets the user authorize/de-authorize Lift Removable mode,
    /// which allows users to lift privacy blur masks before exports.
    /// </summary>
    public partial class AuthorizeLiftRemovableMasksDialog : Window
    {
        /// <summary>
        /// Initializes a new <see cref="AuthorizeLiftRemovableMasksDialog"/> instance.
        /// </summary>
        public AuthorizeLiftRemovableMasksDialog([NotNull] IControllerManager controllerManager)
        {
            // Unlike the settings dialog, the DataContext here is set after InitializeComponent,
            // so bindings resolve once it is assigned.
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;
            Owner = System.Windows.Application.Current.MainWindow;

            var viewModel = new AuthorizeLiftRemovableMasksDialogViewModel(controllerManager);
            DataContext = viewModel;
        }

        /// <summary>
        /// Gets the user name of the authorizing user.
        /// </summary>
        /// <remarks>
        /// This user name property is initialized to contain "[BASIC]\" in case of basic authentication and it isn't already there.
        /// </remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)", Justification = ".")]
        public string AuthorizingUser
        {
            // Reading this before DataContext is set, or when no authentication type is selected,
            // throws.
            get
            {
                var model = ((AuthorizeLiftRemovableMasksDialogViewModel)DataContext).AuthorizeCredentialsModel;

                string userName = model.UserName;
                // The prefix check ignores case, so a name already typed as "[basic]\\x" is not
                // prefixed a second time.
                if(model.SelectedAuthenticationInfo.Type == VideoOS.Common.AuthenticationType.Simple && !userName.StartsWith("[BASIC]\\", StringComparison.InvariantCultureIgnoreCase))
                {
                    // For basic authentication "admin" becomes "[BASIC]\\admin"; other
                    // authentication types return the name unchanged.
                    userName = string.Format(@"[BASIC]\{0}", userName);
                }

                return userName;
            }
        }
    }
}
