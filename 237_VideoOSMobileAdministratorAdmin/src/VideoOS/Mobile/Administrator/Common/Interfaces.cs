using System;
using System.Collections.Generic;
using VideoOS.Mobile.Administrator.Admin.Mobile;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.Mobile.Administrator.Common.Interfaces
{
    /// <summary>
    /// A panel that can put its settings back to their defaults.
    /// </summary>
    public interface IDefaultValues
    {
        void InitDefaultValues();
    }

    /// <summary>
    /// The control that holds the tab panels: a panel asks it to collect or apply the data of all tabs.
    /// </summary>
    public interface IParentUserControl
    {
        void CollectData(Item item);
        void ApplyData(Item item);
    }

    /// <summary>
    /// The detail control of one server item, which its item manager fills, updates and validates.
    /// </summary>
    public interface IMainUserControl : IParentUserControl, IDefaultValues
    {
        event EventHandler ConfigurationChangedByUser;
        string DisplayName { get; set; }
        Guid ServerId { get; }
        void FillContent(Item item);
        void UpdateItem(Item item);
        void ClearContent();
        void Deinit();
    }

    /// <summary>
    /// What an item manager knows of the plug-in and the service kind of its servers.
    /// </summary>
    public interface IPluginDefinition
    {
        Guid PluginId { get; }
        Guid Kind { get; }
        Guid ServiceType { get; }
        string ServerNameKey { get; }
        string ServerDefaultName { get; }
        string ItemAlreadyExistsErrorMessage { get; }
    }

    /// <summary>
    /// Creates the detail control of a server item and reports and audits its settings.
    /// </summary>
    public interface IItemManagerHelepr<out TUserControl>
    {
        IPluginDefinition ServerDefinitions { get; }
        TUserControl Create(Admin.Mobile.Mode mode, List<ServiceURIInfo> servers);
        Dictionary<string, string> GetConfigurationReportProperties(Dictionary<string, string> properties, string name, bool excludePersonalData);
        void AuditLog(Dictionary<string, string> oldSettings, Dictionary<string, string> newSettings, string name);
    }
}
