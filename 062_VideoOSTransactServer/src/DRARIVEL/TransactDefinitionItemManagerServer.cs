/*
 * Supplies the server with the event group and the event types that transact definitions produce.
 * It reports one fixed event group. Every event rule of every stored definition item becomes one
 * event type in that group, with transact sources as its source kind. Both lookups run with
 * resources set to the caller's culture, so the localized names match the requester.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Transact;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.Server.Resources;

namespace VideoOS.Transact.Server.DRARIVEL
{
    /// <summary>
    /// Implements the transact definition item manager for the server side.
    /// </summary>
    internal class TransactDefinitionItemManagerServer : TransactDefinitionItemManager
    {
        public override Collection<EventGroup> GetKnownEventGroups(CultureInfo culture)
        {
            using (new ThreadCulturePreserver(resourceCulture: culture, formatCulture: CultureInfo.CurrentCulture))
            {
                return new Collection<EventGroup>()
                {
                    new EventGroup()
                    {
                        ID = Constants.TransactEventGroupId,
                        Name = Strings.TransactEventGroupName
                    }
                };
            }
        }

        public override Collection<EventType> GetKnownEventTypes(CultureInfo culture)
        {
            using (new ThreadCulturePreserver(resourceCulture: culture, formatCulture: CultureInfo.CurrentCulture))
            {
                // ToList builds the list before the culture scope ends. Cast throws
                // InvalidCastException if an item is not a TransactDefinitionItem. No items or no
                // rules give an empty collection.
                return new Collection<EventType>(GetItems().Cast<TransactDefinitionItem>()
                        .SelectMany(
                            def => def.EventRules,
                            (def, eventRule) => new EventType
                            {
                                ID = eventRule.Id,
                                Message = eventRule.Name,
                                GroupID = Constants.TransactEventGroupId,
                                SourceKinds = new System.Collections.Generic.List<System.Guid>() { TransactKind.TransactSource }
                            }).ToList());
            }
        }
    }
}
