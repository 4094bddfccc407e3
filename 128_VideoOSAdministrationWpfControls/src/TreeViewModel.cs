using System;
using System.Collections.ObjectModel;
using VideoOS.UI.Common.TreeViewTemplates;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// Base ViewModel for the tree view control
    /// </summary>
    public class TreeViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the root nodes of the tree
        /// </summary>
        public ReadOnlyCollection<BaseTreeItemViewModel> RootNodes { get; internal set; }

        /// <summary>
        /// Used to track the currently selected node
        /// </summary>
        internal TreeItemSelectionTracker _selectionTracker = new TreeItemSelectionTracker();

        /// <summary>
        /// Receives selection changes from _selectionTracker once subscribed in the constructor.
        /// </summary>
        internal TreeItemSelectionReporter _selectionReporter;

        public TreeViewModel(TreeItemSelectionReporter selectionReporter)
        {
            _selectionReporter = selectionReporter;
            // The field initializer has already created the tracker, so subscribing here is safe.
            // Selection changes reach the reporter from then on.
            _selectionTracker.Subscribe(_selectionReporter);
        }
    }
}
