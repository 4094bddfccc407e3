using System;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Frontpage;

/// <summary>
/// Represents a view model for the Frontpage.
/// </summary>
public interface ISubViewModel
{
    /// <summary>
    /// Invoked when a request to close login window is triggered.
    /// </summary>
    event EventHandler CloseRequested;

    /// <summary>
    /// Invoked when the status changes
    /// </summary>
    event EventHandler<StatusEventArgs> StatusChanged;

    /// <summary>
    /// Invoked when the login is successfully completed
    /// </summary>
    event EventHandler Completed;

    /// <summary>
    /// Invoked when the login is canceled
    /// </summary>
    event EventHandler CancelRequested;

    /// <summary>
    /// Returns the tagId for the help button.
    /// </summary>
    int HelpTagId { get; }

    /// <summary>
    /// Indicates if the request for cancellation has been made by the user.
    /// </summary>
    bool IsCanceling { get; }

    /// <summary>
    /// Indicates if the log in process have been initiated automatically during the application startup
    /// </summary>
    bool AutoLogin { get; }

    /// <summary>
    /// Indicates if the progress bar should be visible as a result of log in process is running
    /// </summary>
    bool ProgressbarVisible { get; }

    /// <summary>
    /// Indicates if the "powered by" branding should be visible
    /// </summary>
    bool PoweredByCalbeviaVisible { get; }

    /// <summary>
    /// View that will be rendered
    /// </summary>
    UserControl View { get; }

    /// <summary>
    /// login method that should be called to attempt to login with the current state 
    /// and initial values received from the Initialize method
    /// </summary>
    void Connect();

    /// <summary>
    /// Clears the password.
    /// </summary>
    void ClearPassword();
}
