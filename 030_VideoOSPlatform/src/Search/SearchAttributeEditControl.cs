using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using VideoOS.Platform.Search.AttributeValues;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Abstract baseclass for all edit controls used by plugins implementing a search provider.
    /// </summary>
    public abstract class SearchAttributeEditControl : UserControl
    {
        /// <summary>
        /// Event is fired when a edit control inside is changed by user.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// For the InternalSearchCollection to be able to handle the PluginAttributeValue
        /// classes, it is necessary to make an interface on all EditControls.
        /// When having a list of controls with different values it would otherwise not been
        /// possible to create output values.
        /// </summary>
        /// <returns></returns>
        public virtual SearchAttributeValue AttributeValue { get; set; }

        /// <summary>
        /// Used by a derived brace to notify <see cref="SearchAttributeCollectionUserControl"/> that a
        /// value for a <see cref="SearchAttribute"/> is changed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Example of use in derived brace:
        /// </para>
        /// <code lang="C#"><![CDATA[
        /// ValueListBox.SelectionChanged += (sender, args) => 
        ///     { ...action or input that changes the SearchAttributeValue... FireChangedEvent(); };
        /// ]]></code>
        /// </remarks>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate",
            Justification = "Naming FireXXXEvent is used to raise events in derived types.")]
        protected void FireChangedEvent()
        {
            // The null-conditional invoke means that raising the event with no subscribers does
            // nothing. The sender is always this control, and the args are always EventArgs.Empty,
            // so listeners read the new value from AttributeValue.
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The method call Init() will be called after the construction of the 
        /// class SearchAttributeEditControl. This method should be used to do
        /// the initializations needed for the edit control.
        /// </summary>
        public virtual void Init()
        {}

        /// <summary>
        /// The method call Close() will be called when the SearchAttributeEditControl
        /// is closed and all resources should be deallocated. This method should be used 
        /// to do the close/resource deallocation needed.
        /// </summary>
        public virtual void Close()
        {}

        /// <summary>
        /// Instruct the search definition edit controller to make the width of this
        /// control as wide as the other edit controls shown on the screen with a
        /// new control added.
        /// Default is true.
        /// </summary>
        /// <returns></returns>
        public bool SnapToDefaultWidth { get; set; } = true;
    }
}
