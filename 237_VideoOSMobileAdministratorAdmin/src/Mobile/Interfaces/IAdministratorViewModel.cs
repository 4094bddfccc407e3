/*
 * Declares the view-model side of a server settings panel: the same fill, validate, write-back,
 * clear and default cycle as IUserControl, plus property-change notification and an event for
 * configuration changes.
 */
using VideoOS.Mobile.Management;
using VideoOS.Mobile.UI.Interfaces;
using VideoOS.Platform;
using System;
using System.ComponentModel;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Interfaces
{
    public interface IAdministratorViewModel : IViewModelBase, INotifyPropertyChanged
    {
        IServerParams ServerParams { get; set; }
        event EventHandler ServerConfigurationChangeOccurred;

        bool ValidateData();
        void FillContent(Item item);
        void UpdateItem(Item item);
        void ClearContent();
        void InitDefaultValues();
        void OnActivated();
        void OnDeactivated();
    }
}
