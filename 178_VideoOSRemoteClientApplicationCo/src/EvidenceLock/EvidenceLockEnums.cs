/*
 * Declares two enumerations: the kinds of an operation's result and the kinds of a lock operation.
 */
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Message;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
  public enum ResultType
  {
    Success,
    Warning,
    Error,
    Timeout
  }

  public enum OperationType
  {
    Create,
    Delete,
    Update
  }

}
