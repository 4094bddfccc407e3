/*
 * Holds one titled group of summary entries. The entries are copied into a list when constructed,
 * so later changes to the source sequence do not appear here.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    public class SystemSummaryCategoryViewModel : ViewModelBase
    {
        public string CategoryName { get; }
        public IList<SystemSummaryElementsViewModel> SummaryElements { get; }

        public SystemSummaryCategoryViewModel(string name, IEnumerable<SystemSummaryElementsViewModel> summaryElements)
        {
            CategoryName = name;
            SummaryElements = summaryElements.ToList();
        }
    }
}
