/*
 * Describes a tray menu entry: name, grouping, click handler, default flag, whether it needs a
 * server connection, and the service statuses under which it is enabled.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using VideoOS.Mobile.TrayController.Common.ElevatedActions;

namespace VideoOS.Mobile.TrayController.Common
{
    public interface IMenuItem
    {
        string Name { get; }

        bool BeginGroup { get; set; }

        EventHandler OnItemClick { get; }

        bool IsDefault { get; }

        bool RequiresServerConnection { get; }

        List<ServiceControllerStatus> EnabledStatuses { get; }

        string TaTag { get; }
    }
}
