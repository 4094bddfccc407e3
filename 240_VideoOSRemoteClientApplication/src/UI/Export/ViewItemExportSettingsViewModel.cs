/*
 * Wraps an ExportViewItemSetting so a view item's export details can be bound and edited. Each
 * property reads the model and writes back through SetProperty. ViewItemType is exposed as a
 * type-name string and is turned back into a Type when set.
 */
using System;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    public class ViewItemExportSettingsViewModel : ViewModelBase
    {
        private readonly ExportViewItemSetting _model;

        public ViewItemExportSettingsViewModel(ExportViewItemSetting model)
        {
            _model = model;
        }

        /// <summary>
        /// Callers see the model only through its interface, not as the concrete
        /// ExportViewItemSetting.
        /// </summary>
        public IExportViewItemSetting Model
        {
            get { return _model; }
        }

        internal int OriginalViewItemIndex
        {
            get { return _model.OriginalViewItemIndex; }
            set { SetProperty(() => _model.OriginalViewItemIndex, val => _model.OriginalViewItemIndex = val, value); }
        }

        internal bool IsIOfflineViewItem
        {
            get { return _model.IsIOfflineViewItem; }
            set { SetProperty(() => _model.IsIOfflineViewItem, val => _model.IsIOfflineViewItem = val, value); }
        }

        public string DisplayName
        {
            get { return _model.DisplayName; }
            set { SetProperty(() => _model.DisplayName, val => _model.DisplayName = val, value); }
        }

        public Guid ViewItemId
        {
            get { return _model.ViewItemId; }
            set { SetProperty(() => _model.ViewItemId, val => _model.ViewItemId = val, value); }
        }

        public string ViewItemType
        {
            get { return _model.ViewItemType.FullName; }
            // The getter returns FullName and the setter resolves the name against the current type
            // and the loaded assemblies, so a name that does not resolve leaves ViewItemType null
            // and the next read of this property throws.
            set { SetProperty(() => _model.ViewItemType.FullName, val => _model.ViewItemType = ResolveType(val), value); }
        }

        /// <summary>
        /// Tries Type.GetType first, which for a name without an assembly searches the calling
        /// assembly and the core library. It then walks the loaded assemblies and returns the first
        /// match, or null when nothing matches.
        /// </summary>
        private Type ResolveType(string name)
        {
            Type type = Type.GetType(name);
            if (type != null)
                return type;
            // Only assemblies already loaded in the AppDomain are searched; nothing is loaded to
            // find the type.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(name);
                if (type != null)
                    return type;
            }
            return null;
        }

        public string ViewItemXml
        {
            get { return _model.ViewItemXml; }
            set { SetProperty(() => _model.ViewItemXml, val => _model.ViewItemXml = val, value); }
        }

        internal bool OriginatesFromCurrentView
        {
            get { return _model.OriginatesFromCurrentView; }
            set
            {
                SetProperty(() => _model.OriginatesFromCurrentView, val => _model.OriginatesFromCurrentView = val,
                            value);
            }
        }
    }
}
