/*
 * Shared base for the context-menu generators. It keeps the parent view model and a weak reference
 * to the host popup, both null-checked at construction. Subclasses fill MenuItems in an Update
 * override; the base Update adds nothing, so HasContent stays false. ClosePopup shuts the popup
 * only while it is still alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.ContextMenu
{
    internal abstract class ContextMenuGeneratorBase
    {
        [NotNull]
        protected WeakReference<Popup> HostMenuControl;

        /// <summary>
        /// Header rows start 5 units from the left plus offsetLeft; for example, offsetLeft 10
        /// gives a left margin of 15 with 5/25/5 on the other sides.
        /// </summary>
        protected Thickness GetHeaderItemPadding(int offsetLeft = 0)
        {
            return new Thickness(
                left: 5 + offsetLeft,
                top: 5,
                right: 25,
                bottom: 5);
        }

        /// <summary>
        /// Item rows start at 14, deeper than headers. For example, GetMenuItemPadding(14) gives a
        /// left margin of 28, the same inset as the delete item.
        /// </summary>
        protected Thickness GetMenuItemPadding(int offsetLeft = 0)
        {
            return new Thickness(
                left: 14 + offsetLeft,
                top: 5,
                right: 25,
                bottom: 5);
        }

        [NotNull]
        protected IGisMapViewModel ParentViewModel { get; }

        public bool HasContent => MenuItems.Any();

        public List<MenuItem> MenuItems { get; } = new List<MenuItem>();

        protected ContextMenuGeneratorBase([NotNull] IGisMapViewModel parentViewModel, [NotNull] WeakReference<Popup> hostMenuControl)
        {
            parentViewModel.NullCheck();
            hostMenuControl.NullCheck();

            ParentViewModel = parentViewModel;
            HostMenuControl = hostMenuControl;
        }

        /// <summary>
        /// If the popup has already been collected, TryGetTarget fails and nothing is closed.
        /// </summary>
        protected void ClosePopup()
        {
            Popup hostMenu = null;
            if (HostMenuControl.TryGetTarget(out hostMenu))
            {
                hostMenu.IsOpen = false;
            }
        }

        public virtual void Update(ContextMenuRequestEventArgs e)
        {
        }
    }
}
