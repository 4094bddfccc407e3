namespace VideoOS.Installer.UI
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;

    using Interfaces.Content;

    using Manager;

    using UI.Framework;


    /// <summary>
    /// Show all warning-page content suggested by multiple owner plugins
    /// </summary>
    public class WizardPageWarning : WizardPageSubscription<WarningPageContent, WarningPageViewModel>
    {
        /// <summary>
        /// Created by InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// ctor
        /// </summary>
        public WizardPageWarning() : base("WarningCommonPage", new WarningPageControl())
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// get all warning page subscriptions of the plugins
        /// </summary>
        protected override IEnumerable<IWizardCommonPageSubscription<WarningPageContent>> Subscriptions => InstallerManager.Instance.SubscriptionPlugins.WarningSubscriptions;

        /// <summary>
        /// combine all WarningPageContent instances from plugins into
        /// a ViewModel to pass to content control data binding
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        protected override WarningPageViewModel CreateViewModel(IEnumerable<WarningPageContent> content)
        {
            // Sorted by Rank ascending. OrderBy is stable, so equal ranks keep the plugins' order.
            // The query is deferred until the view enumerates it.
            var model = new WarningPageViewModel(content.OrderBy(c => c.Rank).Select(c => new WarningPageEntryViewModel(c)));
           
            // hook up the checkbox property to trigger the page validation
            // this allows re-enabling the GUI Next after earlier difficulties
            model.PropertyChanged += (s, e) => this.TriggerValidation();
            // Any PropertyChanged triggers validation. CheckBoxChecked is the only property that
            // raises it, so each tick or untick revalidates.
            return model;
        }

        /// <summary>
        /// validate the content's Check property. If the UI checkbox
        /// has been checked by the user, we are valid
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        protected override bool ValidateViewModel(WarningPageViewModel viewModel)
        {
            // true if UI's CheckBoxChecked is checked or there is no view model, false otherwise
            return viewModel?.CheckBoxChecked ?? true;
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
