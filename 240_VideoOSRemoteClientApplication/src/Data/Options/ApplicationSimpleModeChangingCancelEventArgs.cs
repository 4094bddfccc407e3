/*
 * Event arguments that add nothing to CancelEventArgs, so handlers only set Cancel.
 */
using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.Data.Options;

public class ApplicationSimpleModeChangingCancelEventArgs : CancelEventArgs
{
}
