using VideoOS.Management.Server.ConfigurationApi.Providers;
using System;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
  internal static class ActionTypeHelper
  {
    /// <summary>
    /// Gets action type from action type string. This will in some cases also get the DRARIVEL plugin action id
    /// </summary>
    /// <param name="actionTypeString">The action type string in format {type}:{plugin-action-id} (plugin-action-id is optional)</param>
    /// <param name="drarivelActionId">Gets set to the DRARIVEL plugin action id, or <see cref="Guid.Empty"/> if not available.</param>
    /// <returns>The action type</returns>
    public static ActionType GetActionType(string actionTypeString, out Guid drarivelActionId)
    {
      drarivelActionId = Guid.Empty;
      // For example, "DRARIVELAction:{guid}" splits into the type and the plugin action id. A plain
      // type string yields a single part.
      var typeParts = actionTypeString.Split(':');
      if (typeParts.Any() && Enum.TryParse(typeParts[0], out ActionType actionType))
      {
        // Both DRARIVEL action types require exactly one valid Guid after the colon. Otherwise the
        // result is None.
        if (actionType == ActionType.DRARIVELAction || actionType == ActionType.DRARIVELAction2)
        {
          // When parsing fails, drarivelActionId may hold a partial result of Guid.Empty, but None is
          // returned.
          if (typeParts.Length != 2 || !Guid.TryParse(typeParts[1], out drarivelActionId))
            return ActionType.None;
        }

        return actionType;
      }

      return ActionType.None;
    }
  }
}
