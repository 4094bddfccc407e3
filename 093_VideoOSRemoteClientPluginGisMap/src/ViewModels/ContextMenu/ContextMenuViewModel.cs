/*
 * Gathers the context-menu entries the view binds to into one observable collection.
 * UpdateContextMenus rebuilds it on each request: the building entries come first, then the
 * general layer entries. A styled separator goes between the two groups only when both have items.
 * ParentMenu must be set before an update, because both generators null-check the reference passed
 * to them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.ContextMenu
{
    public class ContextMenuViewModel : ViewModelBase, IDisposable
    {
        private readonly IGisMapViewModel _parentViewModel;
        private bool _disposed;

        private readonly ObservableCollection<Control> _menuItems = new ObservableCollection<Control>();

        public ObservableCollection<Control> MenuItems => _menuItems;
        public bool HasContent => _menuItems.Any();

        public ContextMenuViewModel(IGisMapViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;
        }

        public WeakReference<Popup> ParentMenu { get; set; }

        /// <summary>
        /// Clearing first replaces the previous request's entries rather than adding to them.
        /// </summary>
        internal void UpdateContextMenus(ContextMenuRequestEventArgs e)
        {
            _menuItems.Clear();

            // Both generators are created fresh for each request, so no menu state carries over
            // between openings.
            BuildingsContextMenuGenerator bcmgen = new BuildingsContextMenuGenerator(_parentViewModel, ParentMenu);
            bcmgen.Update(e);
            bcmgen.MenuItems.ForEach(_menuItems.Add);


            // This generator gets no building, unlike the building-scoped ones made inside
            // BuildingsContextMenuGenerator.
            LayersContextMenuGenerator lcmgen = new LayersContextMenuGenerator(_parentViewModel, ParentMenu);
            lcmgen.Update(e);

            if (lcmgen.MenuItems.Any())
            {
                // The separator is added only when building entries are already present, so a menu
                // with only layer entries has no leading separator.
                if (_menuItems.Any())
                {
                    var separator = new Separator();
                    separator.SetResourceReference(FrameworkElement.StyleProperty, "ScContextMenuSeparatorStyle");
                    _menuItems.Add(separator);
                }

                lcmgen.MenuItems.ForEach(_menuItems.Add);
            }
        }

        /// <summary>
        /// Once _disposed is set, later calls return at once; disposing only records that flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
