/*
 * Presents a named group of access control elements as a collapsible list for the wizard summary,
 * turning each ACElement into a row view model that keeps only its name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    public class SystemSummaryElementsViewModel : ViewModelBase
    {
        public ICommand ExpandCommand { get; }

        public string ElementType { get; }

        public IList<SystemSummaryElementViewModel> Elements { get; }

        /// <summary>
        /// Count wrapped in parentheses for display, e.g. three elements give "(3)".
        /// </summary>
        public string ElementCount => $"({Elements.Count})";

        private bool _expanded;
        public bool Expanded
        {
            get => _expanded;
            set => SetProperty(ref _expanded, value);
        }

        public SystemSummaryElementsViewModel(string elementType, IEnumerable<ACElement> elements)
        {
            // The command ignores its parameter and flips Expanded each time it runs.
            ExpandCommand = new DelegateCommand(item =>
            {
                Expanded = !Expanded;
            });
            ElementType = elementType;
            // ToList builds the rows once, so later changes to the source sequence do not show up
            // here.
            Elements = elements.Select(element => new SystemSummaryElementViewModel(element)).ToList();
        }
    }

    public class SystemSummaryElementViewModel : ViewModelBase
    {   
        public string DisplayName { get; }

        public SystemSummaryElementViewModel(ACElement element)
        {
            DisplayName = element.Name;
        }
    }
}
