using System;
using System.Net;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Client
{
    
    /// <summary>
    /// Interface for a UserControl in the Management Client.
    /// </summary>
    public interface IFrameworkUserControl : IPersistable
    {
        /// <summary>
        /// Event raised when there should be navigation to another Management Client part.
        /// </summary>
        event NavigateTreeEventHandler Navigate;

        /// <summary>
        /// Initializes the user control.
        /// </summary>
        /// <param name="app"></param>
        /// <param name="form"></param>
        /// <param name="imageList"></param>
        void Init(App app, Form form, ImageList imageList);
        /// <summary>
        /// The management client will call this method when the user control should be active and visible again. 
        /// Normally used for first time initialization with the specific NavigationItem.
        /// </summary>
        /// <param name="item"><see cref="NavigationItem"/></param>
        void Activate(NavigationItem item);

        /// <summary>
        /// Return the toolbars manager object for the User Control.
        /// Can also be of type Object.
        /// </summary>
        object ToolbarManager { get; }

        /// <summary>
        /// Return the Infragistics2.Win.UltraWinDock.v10.2.UltraDockManager object for the User Control.
        /// Can also be of type Object.
        /// </summary>
        object DockMan { get; }

        /// <summary>
        /// Will be called if user navigate between User Controls over time - if the specific part should shown a spot see <see cref="NavigateTreeEventHandler"/>.
        /// </summary>
        /// <param name="navigateXml"></param>
        void Goto(string navigateXml);
    }


    /// <summary>
    /// Persistable interface
    /// </summary>
    public interface IPersistable
    {
        /// <summary>
        /// Is me dirty (i.e. there are changes not saved yet).
        /// Is used to determine whether to show dialog for Save/Discard.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Validate the save for me.
        /// </summary>
        /// <returns></returns>
        bool ValidateAndSave();
    
        /// <summary>
        /// ReCheck server for new Data, used in MasterSlave mode for Management Client UserControls.
        /// </summary>
        void RefreshData();

        /// <summary>
        /// Clear the dirty flag
        /// </summary>
        void ClearDirty();

        /// <summary>
        /// Notify me that the save has taken place (some UserControls have no other way to know).
        /// </summary>
        void AfterSave();

        /// <summary>
        /// Dirty flag indication to parent class
        /// broker to a User Control like a global method for disabling e.g. the Save button.
        /// </summary>
        event DirtyEventHandler DirtyEvent;

        /// <summary>
        /// SaveEvent to parent class
        /// broker to a User Control like a global method for initiation of save of the different objects.
        /// </summary>
        event SaveChangesEventHandler SaveChangesEvent;

        /// <summary>
        /// Event to communicate UndoChanges globally
        /// </summary>
        event UndoChangesEventHandler UndoChangesEvent;

        /// <summary>
        /// Event to communicate that save has been done
        /// </summary>
        event AfterSaveEventHandler AfterSaveEvent;
    }

    /// <summary>
    /// EventHandler delegate for a user control to communicate changes to the save flag
    /// </summary>
    public delegate void DirtyEventHandler(object sender, EventArgs e);

    /// <summary>
    /// EventHandler for the Save action
    /// </summary>
    public delegate void AfterSaveEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Provides access to Api-gateways connections from the MangementClient Interface
    /// </summary>
    public interface IManagementClientVmoClientFactory
    {
        /// <summary>
        /// Create a connection based on the VmoClient library
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="tokenCache"></param>
        /// <returns></returns>
        ServerConnection CreateServerConnection(IConnectionInfo connectionInfo, ITokenCache tokenCache);

        /// <summary>
        /// Create a connection based on the VmoClient library - new overload that uses connectionInfo
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <returns></returns>
        ServerConnection CreateServerConnection(IConnectionInfo connectionInfo);

        /// <summary>
        /// Create a VMO connection to the admin api-gateway
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="tokenCache"></param>
        /// <returns></returns>
        VmoClient CreateClient(IConnectionInfo connectionInfo, ITokenCache tokenCache);

        /// <summary>
        /// Create a VMO connection to the admin api-gateway
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <returns></returns>
        VmoClient CreateClient(IConnectionInfo connectionInfo);

        /// <summary>
        /// Create a VMO connection to the admin api-gateway at the given server address
        /// </summary>
        /// <param name="serverAddress"></param>
        /// <param name="tokenCache"></param>
        /// <returns></returns>
        VmoClient CreateClient(Uri serverAddress, ITokenCache tokenCache);

        /// <summary>
        /// Create a VMO connection using legacy credentials
        /// </summary>
        /// <param name="serverAddress"></param>
        /// <param name="networkCredential"></param>
        /// <returns></returns>
        VmoClient CreateLegacyClient(Uri serverAddress, NetworkCredential networkCredential);
    }

    /// <summary>
    /// Common interface for communication with the recording server
    /// </summary>
    internal interface ILiveRecorder
    {
        /// <summary>
        /// Gets the live stream driver Uri
        /// </summary>
        /// <returns>Uri representing live stream URL</returns>
        Uri GetLiveStreamDriverUri();
        
        /// <summary>
        /// The logger object for the service
        /// </summary>
        ILogger Logger { get; }
    }

    /// <summary>
    /// Handling PresetDevice 
    /// </summary>
    public interface IPresetDevice
    {
        /// <summary>
        /// Goto preset - used by the rules
        /// </summary>
        /// <param name="presetKey"></param>
        void GotoPreset(string presetKey);
    }
}
