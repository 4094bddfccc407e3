using System;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.UI.Controls.NavigationListBoxes.EventArgs
{
    /// <summary>
    /// Overrides an <see cref="EventArgs"/> used when a selection happens in a <see cref="NavigationListBox"/>.
    /// </summary>
    internal sealed class SelectionChangingEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionChangingEventArgs"/> class.
        /// </summary>
        /// <param name="selectedComponentId">
        /// The selected component ID.
        /// </param>
        public SelectionChangingEventArgs(Guid selectedComponentId)
        {
            // The Id is used by the behavior to pick the component in the view model. The setter
            // lets a handler change it while the event is being raised.
            this.SelectedComponentId = selectedComponentId;
        }

        /// <summary>
        /// Gets the selected component id.
        /// </summary>
        public Guid SelectedComponentId { get; set; }
    }
}
