using System;
using System.Drawing;
using VideoOS.UI.Common.TreeViewTemplates;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// A node of the advanced threshold tree: a group, a server, a disk or a camera, with the rule
    /// source whose thresholds it overrides.
    /// </summary>
    public class ThresholdTreeItemViewModel : BaseTreeItemViewModel
    {
        public ThresholdTreeItemViewModel(IRuleSourceWrapper ruleSource, Guid id, ITreeItemSelectionTracker<BaseTreeItemViewModel> itemSelectionTracker,
            Action<BaseTreeItemViewModel> expandAction, Image image)
            : base(itemSelectionTracker, id, expandAction)
        {
            RuleSource = ruleSource ?? throw new ArgumentNullException(nameof(ruleSource));
            Image = image;
        }

        public IRuleSourceWrapper RuleSource { get; }

        public Image Image { get; }

        public override string Name
        {
            get { return RuleSource.Data.Name; }
            set { RuleSource.Data.Name = value; }
        }

        /// <summary>
        /// Groups are not configurable; servers, disks and cameras are.
        /// </summary>
        public bool IsConfigurable => RuleSource.Data.Configurable;
    }
}
