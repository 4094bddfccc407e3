using System;
using System.Collections.Generic;

using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    /// <summary>
    /// Base class for global view selection setters, i.e. <see cref="ApplicationViewSelectionObserver.ViewSelectionSetter"/>.
    /// </summary>
    /// <remarks>
    /// After the set is made, the core state of the view selections are updated synchronously.
    /// After the delegate that is returned from the setter is invoked, the change events
    /// for the changed selection are fired.
    /// </remarks>
    public abstract class ViewSelectionSetterBase : IGlobalViewSelectionSetter
    {
        /// <summary>
        /// <para>Sets the selected <see cref="View"/>, <see cref="ViewItemBase"/>, and <see cref="Controllers.Workroom.IWorkroom"/>.
        /// Controls the firing of the corresponding events for the change selection.</para>
        /// <para>For more information on the usage, <see cref="IGlobalViewSelectionSetter"/>.</para>
        /// </summary>
        internal abstract Action<IList<string>, bool> SetSelectedInternal(IWorkroom workroom, View view,
            ViewItemBase viewItem, SelectionChangeFlags forceChangeFlags,
            SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window, bool updateHotspot = true);

        /// <summary>
        /// <para> Sets the selected view.
        /// Controls the firing of the corresponding events for the change selection.</para>
        /// <para>For more information on the usage, <see cref="IGlobalViewSelectionSetter"/>.</para>
        /// </summary>
        internal abstract Action<IList<string>, bool> SetSelectedInternal(IWorkroom workoom,
            SelectionChangeFlags forceChangeFlags, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window);

        /// <summary>
        /// <para>Clears the view selection for the specified <see cref="IWorkroom"/>.
        /// Controls the firing of the corresponding events for the change selection.</para>
        /// <para>For more information on the usage, <see cref="IGlobalViewSelectionSetter"/>.</para>
        /// </summary>
        internal abstract Action<IList<string>, bool> ClearViewSelectionInternal(IWorkroom workroom, SelectionClearLevel selectionClearLevel);


        /// <summary>
        /// <para>Convenience overload for <see cref="SetSelectedInternal(IWorkroom,View,ViewItemBase,SelectionChangeFlags,SelectionSetterLevel,bool)"/>.
        /// For more information on the usage, <see cref="IGlobalViewSelectionSetter"/>.</para>
        /// </summary>
        public void SetSelected(IWorkroom workroom, View view, ViewItemBase viewItem,
            SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window)
        {
            // Invoking the delegate right away raises the events with no view item states and no
            // default reinsertion. The null-conditional handles an implementation that returns
            // null.
            var action = SetSelectedInternal(
                workroom, view, viewItem, SelectionChangeFlags.None, selectionSetterLevel);

            action?.Invoke(null, false);
        }

        /// <summary>
        /// <para>Convenience overload for <see cref="SetSelectedInternal(IWorkroom,SelectionChangeFlags,SelectionSetterLevel)"/>.
        /// For more information on the usage, <see cref="IGlobalViewSelectionSetter"/>.</para>
        /// </summary>
        public void SetSelected(IWorkroom workroom, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window)
        {
            var action = SetSelectedInternal(
                workroom, SelectionChangeFlags.None, selectionSetterLevel);

            // The override shown here never returns null, but the null-conditional still guards
            // other implementations.
            action?.Invoke(null, false);
        }

        /// <summary>
        /// The body is empty, so the trace text built by the setter is not recorded anywhere.
        /// </summary>
        protected void TraceMessage(string message)
        {
        }
    }
}
