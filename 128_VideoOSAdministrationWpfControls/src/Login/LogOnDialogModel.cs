using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common;

namespace VideoOS.Administration.WpfControls.Login;

/// <summary>
/// Order matters if the mode is stored or compared numerically; add new modes at the end.
/// </summary>
public enum LogOnDialogMode
{
    Normal,
    SmartClient,
    Authorize,
    // Value the admin program (025) logs in with (its own value; nothing here reads it yet).
    Administartion,
}

/// <summary>
/// Returned by ValidateAndCollect to name the next field the user must fill; None means nothing
/// more is needed.
/// </summary>
public enum LogOnDialogControl
{
    //Control
    None,

    //Reasons for Server address collected
    ServerAddress,

    //Reasons from UserName collected
    UserName,

    // Reasons from password collected
    Password,

    // Value the admin program's login errors (025) name for a failed or locked-out login (its own value).
    LogInMethod,
}

/// <summary>
/// One step of the logon flow, hosted by an outer window that reacts to these events and flags.
/// </summary>
public interface ISubViewModel : INotifyPropertyChanged
{
    /// <summary>
    /// Notification that this <see cref="ISubViewModel"/> wants to close the view (i.e. close a window).
    /// Logo should be shown when this is called.
    /// </summary>
    event EventHandler CloseRequested;

    /// <summary>
    /// Notification that there is a new status.
    /// </summary>
    event EventHandler<StatusEventArgs> StatusChanged;

    /// <summary>
    /// Notification that this <see cref="ISubViewModel"/> has completed and access should be provided
    /// to the task.
    /// </summary>
    event EventHandler Completed;

    /// <summary>
    /// Notification that the user wants to cancel connect process. If the logo is shown on close,
    /// do not show progress). If login is active, it should be stop.
    /// </summary>
    event EventHandler CancelRequested;

    /// <summary>
    /// Open help with the corresponding page
    /// </summary>
    int HelpTagId { get; }

    /// <summary>
    /// View the logo and make it large and center, show cancel messages.
    /// </summary>
    bool IsCanceling { get; }

    /// <summary>
    /// Progress bar visibility.
    /// </summary>
    bool ProgressBarVisible { get; }

    /// <summary>
    /// The host reads these visibility flags to lay out its shared chrome around View.
    /// </summary>
    bool CloseXButtonVisible { get; }

    bool PoweredByCalbeviaVisible { get; }

    /// <summary>
    /// The content the host window shows for this step.
    /// </summary>
    System.Windows.Controls.UserControl View { get; }

    /// <summary>
    /// This should start the validation step and raise the appropriate events upon login success.
    /// If successful, the <see cref="Completed"/> event shall be raised.
    /// If not, one of the status events shall be raised before the event returns.
    /// </summary>
    void Connect();
}

/// <summary>
/// Holds the values the logon dialog edits and decides which field still needs input.
/// </summary>
public interface IUICredentialsProvider
{
    /// <summary>
    /// Server type or endpoint list
    /// </summary>
    Collection<ServerType> ServerTypeCollection { get; }

    /// <summary>
    /// To store server history as a list.
    /// </summary>
    ReadOnlyCollection<string> ServerAddressHistory { get; }

    /// <summary>
    /// The user and certificate subject name in the certificate must match or the connection will fail.
    /// </summary>
    string UserName { get; set; }

    /// <summary>
    /// History of entered user names, keyed by string; duplicate keys are not allowed by
    /// Dictionary.
    /// </summary>
    Dictionary<string, string> UserNameHistory { get; }

    /// <summary>
    /// Chooses one entry of ServerTypeCollection by id.
    /// </summary>
    Guid ServerTypeId { get; set; }

    /// <summary>
    /// The URL for the server. Something like http://localhost/ImageServer/ 
    /// ex. http://localhost/161/
    /// </summary>
    Uri ServerAddress { get; set; }

    /// <summary>
    /// Plain string held in memory; PersistPassword decides whether it is kept between sessions.
    /// </summary>
    string Password { get; set; }

    ConnectionAuthenticationType AuthenticationType { get; set; }

    /// <summary>
    /// Will return empty if not supported or authentication type is whatever the server says is available. 
    /// Will returned the Id of a choosable. 
    /// </summary>
    string LoginProviderId { get; set; }

    /// <summary>
    /// ShowRememberPassword controls whether the user can see and change this choice.
    /// </summary>
    bool PersistPassword { get; set; }

    bool ShowRememberPassword { get; set; }

    /// <summary>
    /// This should take the defined properties and work out if that gives all necessary information, or if the user needs to make a selection. 
    /// Will check password availability.
    /// </summary>
    /// <returns>Next control to show</returns>
    LogOnDialogControl ValidateAndCollect();

    /// <summary>
    /// Looks up a stored password for the given user name, for example after the name is picked
    /// from history.
    /// </summary>
    string TryFindPassword(string userName);
}

/// <summary>
/// Defines the type of message (None results in no icon)
/// </summary>
public enum StatusMessageType
{
    /// <summary>
    /// None is zero, so a default-initialized value shows no icon.
    /// </summary>
    None = 0,
    Warning,
    Error
}

/// <summary>
/// The gaps (Question = 4, Warning = 6, Information = 8) are deliberate; code that casts these
/// numbers relies on them, so do not renumber.
/// </summary>
public enum WpfMessageBoxImage
{
    None,
    Error,
    Question = 4,
    Warning = 6,
    Information = 8,
}
