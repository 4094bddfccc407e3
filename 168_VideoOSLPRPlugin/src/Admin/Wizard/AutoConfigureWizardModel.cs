/*
 * Carries snapshots into the auto-configure wizard and brings the recognition settings and
 * stopping criterion back out, as set by the progress page.
 */
using System.Collections.ObjectModel;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Plugin.Admin.VideoSource;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    internal class AutoConfigureWizardModel
    {
        public Collection<Snapshot> Snapshots { get; set; }
        public RecognitionSettingsItemConfig RecognitionSettings { get; set; }
        public StoppingCriterionItemConfig StoppingCriterion { get; set; }
    }
}
