using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.UI.Framework;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// A common page whose content the plug-ins' subscriptions give: it is shown only when a
    /// subscription has content for it, shows that content through a view model in a WPF control,
    /// lets the user on only while the view model is valid, and hands each subscription back the
    /// parameters for its own content.
    /// </summary>
    public abstract class WizardPageSubscription<TContent, TViewModel> : WizardPageBase
    {
        private readonly System.Windows.Controls.UserControl _view;
        private List<KeyValuePair<IWizardCommonPageSubscription<TContent>, TContent>> _contents =
            new List<KeyValuePair<IWizardCommonPageSubscription<TContent>, TContent>>();
        private TViewModel _viewModel;

        protected WizardPageSubscription(string pageName, System.Windows.Controls.UserControl view)
        {
            PageName = pageName;
            _view = view;
            WizardPage.Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = view });
        }

        /// <summary>
        /// The plug-ins' subscriptions to this page.
        /// </summary>
        protected abstract IEnumerable<IWizardCommonPageSubscription<TContent>> Subscriptions { get; }

        protected abstract TViewModel CreateViewModel(IEnumerable<TContent> content);

        protected abstract bool ValidateViewModel(TViewModel viewModel);

        /// <summary>
        /// The page is shown when at least one subscription has content for it.
        /// </summary>
        public override bool OnBeforeActivate(Dictionary<string, string> parameters)
        {
            _contents = Subscriptions
                .Where(s => s.BeforeActivate(parameters))
                .Select(s => new KeyValuePair<IWizardCommonPageSubscription<TContent>, TContent>(s, s.GetContent()))
                .ToList();
            if (_contents.Count == 0)
            {
                return false;
            }

            _viewModel = CreateViewModel(_contents.Select(c => c.Value));
            _view.DataContext = _viewModel;
            TriggerValidation();
            return true;
        }

        public override bool OnBeforeContinue()
        {
            return ValidateViewModel(_viewModel);
        }

        public override Dictionary<string, string> CollectParameters()
        {
            var parameters = new Dictionary<string, string>();
            foreach (var content in _contents)
            {
                foreach (var parameter in content.Key.CollectParameters(content.Value) ?? new Dictionary<string, string>())
                {
                    parameters[parameter.Key] = parameter.Value;
                }
            }
            return parameters;
        }

        /// <summary>
        /// Next is enabled while the view model is valid.
        /// </summary>
        protected void TriggerValidation()
        {
            if (Wizard != null)
            {
                Wizard.NextEnabled = ValidateViewModel(_viewModel);
            }
        }
    }
}
