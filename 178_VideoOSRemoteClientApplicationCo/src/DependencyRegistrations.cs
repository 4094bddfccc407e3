/*
 * Registers how the container builds the evidence lock manager: each time IEvidenceLockManager is
 * resolved, the five services it needs are resolved from the same container.
 */
using System.Windows;
using TinyIoC;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Application.Components
{
  public static class DependencyRegistrations
  {
    public static void Register(TinyIoCContainer container)
    {
      // The factory delegate runs when the interface is resolved, so its dependencies need only be
      // registered before then.
      container.Register<IEvidenceLockManager>(
        (c, x) => new EvidenceLock.EvidenceLockManager(
          c.Resolve<IDialogController>(),
          c.Resolve<IServerConfiguration>(),
          c.Resolve<IServerCommandController>(),
          c.Resolve<IDateTime>(),
          c.Resolve<IHelpManager>()));
    }
  }
}
