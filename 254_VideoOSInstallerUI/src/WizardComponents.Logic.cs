/*
 * Implements the certificate wizard page: it gathers certificate content from subscription
 * plugins, initializes the shared certificate model, and hosts a WPF view bound to a
 * server-encryption view model. OnBeforeActivate must run before CollectParameters because it
 * stores the parameters that CollectParameters reads. CollectParameters uses them to rebuild the
 * management server URI with the scheme and port matching the chosen secure state, and to derive
 * an identity provider address when none was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.Framework;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.Installer.UI
{
    public class WizardPageCertificate : WizardPageSubscription<CertificatePageContent, INotifyPropertyChanged>
    {
        private CertificateCommonPage.CertificateSetup _certificateSetup;
        private Dictionary<string, string> _parameters;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Secure state captured on the first activation; the wrapper tells "not yet captured"
        /// (null field) apart from a captured null value.
        /// </summary>
        private Container<bool?> _initialDefinedSecureState;

        /// <summary>
        /// Constructor
        /// </summary>
        public WizardPageCertificate()
            : this(new CertificateCommonPage.CertificateSetup())
        {
        }

        /// <summary>
        /// The same CertificateSetup goes to the base and is kept, so CreateViewModel can later set
        /// the view as its Content.
        /// </summary>
        private WizardPageCertificate(CertificateCommonPage.CertificateSetup certificateSetup)
            : base("CertificateCommonPage", certificateSetup)
        {
            _certificateSetup = certificateSetup;
            InitializeComponent();
        }

        protected override IEnumerable<IWizardCommonPageSubscription<CertificatePageContent>> Subscriptions => InstallerManager.Instance.SubscriptionPlugins.CertificateSubscriptions;

        #region Overrides to WizardPage

        public override bool OnBeforeActivate(Dictionary<string, string> parameters)
        {
            // Kept for CollectParameters, which reads these values after activation.
            _parameters = parameters;

            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // bool.Parse accepts only "true" or "false" text, in any case, and throws otherwise;
            // true skips the page.
            if (parameters.ContainsKey("HARDWARE-MANUFACTURER-MODE") && bool.Parse(parameters["HARDWARE-MANUFACTURER-MODE"]))
            {
                return false;
            }
            
            if (base.OnBeforeActivate(parameters))
            {
                // Only subscriptions whose BeforeActivate accepts the parameters contribute
                // content.
                List<CertificatePageContent> content = Subscriptions.Where(x => x.BeforeActivate(parameters)).Select(y => y.GetContent()).ToList();
                _initialDefinedSecureState = _initialDefinedSecureState ?? new Container<bool?>(LockEncryptionValue(parameters));
                // A corporate installer keeps the first activation's state across reactivations;
                // otherwise the state is recomputed from the current URI on each activation.
                bool? fixedSecureState = (parameters.GetValueAsNullableBoolean("ISCORPORATEINSTALLER").GetValueOrDefault()) ? _initialDefinedSecureState.Value : LockEncryptionValue(parameters);
                Manager.CertificateCommon.CertificateModelInitializer.Initialize(content, false, VideoOS.Installer.Common.GlobalData.GetValueAsBoolean("IS_UPGRADE"), fixedSecureState, parameters);

                // The page is shown only if some endpoint has a non-empty certificate group; with
                // no content at all, All returns true and the page is skipped.
                return !content.All(c => c.ServerEndpoints.All(se => se.CertificateGroupId == Guid.Empty));
            }

            return false;
        }

        /// <summary>
        /// Example: an absolute https URI gives true, an absolute URI with any other scheme gives
        /// false, and a missing or non-absolute value gives null.
        /// </summary>
        private static bool? LockEncryptionValue(Dictionary<string, string> parameters)
        {
            bool? fixedSecureState = null;
            string managementServerAddress;
            Uri managementServerUri;
            if (parameters.TryGetValue("MANAGEMENTSERVERURI", out managementServerAddress)
                && Uri.TryCreate(managementServerAddress, UriKind.Absolute, out managementServerUri))
            {
                fixedSecureState = managementServerUri.Scheme == Uri.UriSchemeHttps;
            }

            return fixedSecureState;
        }
        
        public override Dictionary<string, string> CollectParameters()
        {
            Dictionary<string, string> parameters = base.CollectParameters();

            // When not connected to a server, the base parameters are returned without URI fields.
            if (GlobalData.HasParameter("CONNECTEDTOSERVER") && !GlobalData.GetValueAsBoolean("CONNECTEDTOSERVER"))
            {
                return parameters;
            }

            UriBuilder builder;
            // A blank MANAGEMENTSERVERURI falls back to MANAGEMENTAPPNAMESECURE, which must then
            // exist, as must MANAGEMENTAPPNAME on the non-secure path.
            if (_parameters.ContainsKey("MANAGEMENTSERVERURI") && !string.IsNullOrWhiteSpace(_parameters["MANAGEMENTSERVERURI"]))
            {
                builder = new UriBuilder(_parameters["MANAGEMENTSERVERURI"]);
            }
            else
            {
                builder = new UriBuilder(_parameters["MANAGEMENTAPPNAMESECURE"]);
            }

            // A null secure state counts as not secure and gives http with the port of
            // MANAGEMENTAPPNAME; secure gives https with the port of MANAGEMENTAPPNAMESECURE.
            builder.Scheme = InstallerManager.Instance.ModelRepository.GetModel<ICertificateQueryModel>().GetSecureState().GetValueOrDefault() ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
            builder.Port = InstallerManager.Instance.ModelRepository.GetModel<ICertificateQueryModel>().GetSecureState().GetValueOrDefault() ? new UriBuilder(_parameters["MANAGEMENTAPPNAMESECURE"]).Uri.Port : new UriBuilder(_parameters["MANAGEMENTAPPNAME"]).Uri.Port;
            parameters["MANAGEMENTSERVERURI"] = builder.Uri.AbsoluteUri;

            // An IDP address is derived only when none was supplied: the management URI with its
            // path replaced by "IDP".
            if (!(_parameters.TryGetValue("IDPADDRESS", out string idp) && !string.IsNullOrEmpty(idp)))
            {
                parameters["IDPADDRESS"] = new UriBuilder(new Uri(parameters["MANAGEMENTSERVERURI"])) { Path = "IDP" }.Uri.ToString();
            }

            return parameters;
        }

        #endregion

        #region Overrides to WizardPageSubscription<CertificatePageContent, INotifyPropertyChanged>

        protected override INotifyPropertyChanged CreateViewModel(IEnumerable<CertificatePageContent> content)
        {
            INotifyPropertyChanged viewModel = new CertificateCommonPage.ServerEncryptionViewModelWrapper().ViewModel;

            // Every property change reruns the page's validation.
            viewModel.PropertyChanged += (s, e) => TriggerValidation();

            System.Windows.Controls.UserControl view = new VideoOS.ServerConfigurator.CertificateConfigurator.UI.ServerEncryptionControl();
            _certificateSetup.Content = view;
            view.DataContext = viewModel;
            return viewModel;
        }

        protected override bool ValidateViewModel(INotifyPropertyChanged viewModel)
        {
            // Wraps the existing view model to reach its Validate.
            var viewModelWrapper = new CertificateCommonPage.ServerEncryptionViewModelWrapper(viewModel);
            return viewModelWrapper.Validate();
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            //
            // WizardPageCertificate
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }

    /// <summary>
    /// Read-only holder, so a null value can be stored and still be told apart from nothing stored.
    /// </summary>
    internal class Container<T>
    {
        public Container(T containedValue)
        {
            Value = containedValue;
        }

        public T Value { get; }
    }
}
