/*
 * Contracts a map plugin implements and consumes. IMapPlugin exposes an identity Guid, a name, a
 * plugin kind Guid, types and an icon. Initialize hands it an IMapPluginEvents whose only shown
 * member, Log, is the plugin's channel back to the host. Context menu items nest through
 * SubmenuItems, which returns the same interface, so menus may have any depth.
 */
namespace VideoOS.EventServer.DRARIVEL.Plugin.Interfaces {
    using System.Diagnostics.CodeAnalysis;
    
    public interface IMapPlugin {
        
        System.Guid Id {get;}
        
        string Name {get;}
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        VideoOS.EventServer.DRARIVEL.Plugin.Interfaces.IMapPluginType[] Types {get;}
        
        VideoOS.EventServer.DRARIVEL.Plugin.Interfaces.IMapPluginIcon Icon {get;}
        
        System.Guid PluginKind {get;}
        
        /// <summary>
        /// The plugin receives the events callback here, so Log can only be called after Initialize
        /// has supplied it.
        /// </summary>
        void Initialize(VideoOS.EventServer.DRARIVEL.Plugin.Interfaces.IMapPluginEvents pluginEvents);
        
        void Shutdown();
    }
    
    public interface IMapPluginContextMenuItem {
        
        string ContextMenuId {get;}
        
        string Text {get;}
        
        bool Enabled {get;}
        
        bool Checked {get;}
        
        bool IsCheckable {get;}
        
        VideoOS.EventServer.DRARIVEL.Plugin.Interfaces.IMapPluginIcon Icon {get;}
        
        /// <summary>
        /// Each SubmenuItems entry is itself an IMapPluginContextMenuItem, so code that walks the
        /// menu must recurse.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        VideoOS.EventServer.DRARIVEL.Plugin.Interfaces.IMapPluginContextMenuItem[] SubmenuItems {get;}
    }
    
    public interface IMapPluginEvents {
        
        void Log(VideoOS.EventServer.DRARIVEL.Plugin.Data.MapPluginLogType logType, string source, string message);
    }
}
