using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Plugin.GisMap.UI.Controls.NavigationListBoxes.EventArgs;

namespace VideoOS.RemoteClient.Plugin.GisMap.UI.Controls.NavigationListBoxes
{
    /// <summary>
    /// Interaction logic for <see cref="NavigationListBox"/> that removes the padding of its border and raises selection changing events.
    /// </summary>
    internal sealed class NavigationListBox : ListBox
    {
        /// <summary>
        /// This is the name of the Border part in the ListBox control template. If a template has
        /// no part by this name, the padding stays unchanged.
        /// </summary>
        private const string BorderCtrlId = "Bd";

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            // Template parts can be found only after the base class has applied the template.
            base.OnApplyTemplate();
            this.SetPaddingToZero();
        }

        private void SetPaddingToZero()
        {
            if (this.Template.FindName(BorderCtrlId, this) is Border border)
            {
                border.Padding = new Thickness(0);
            }
        }

        /// <summary>
        /// Event Handler that triggers the events defined in this listbox to the underlying behavior.
        /// </summary>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        public void OnSelectionChanging(SelectionChangingEventArgs e)
        {
            // This is raised by callers through this public method, not by ListBox itself. The
            // empty default delegate means the handler list is never null.
            this.SelectionChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Delegate to handle when a selection is changing.
        /// </summary>
        public event EventHandler<SelectionChangingEventArgs> SelectionChanging = delegate { };
    }
}
