using System.Linq;
using System.Security.Principal;
using System.Windows.Input;
using VideoOS.Common.Integration;
using VideoOS.IdentityServer.Common;

namespace VideoOS.Administration.WpfControls.Login;

/// <summary>
/// Says which input field a reason was collected for, so the authorize dialog can focus and flag
/// that field.
/// </summary>
public enum AuthorizeDialogControl
{
    //Control
    None,

    //Reasons from UserName collected
    UserName,

    // Reasons from password collected
    Password,
}

/// <summary>
/// A command that carries its own button text, so a view can bind label and action from one object.
/// </summary>
public interface ILabeledCommand : ICommand
{
    string Label { get; }
}
