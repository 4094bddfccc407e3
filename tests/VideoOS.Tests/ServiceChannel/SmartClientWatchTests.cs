/*
 * Checks the typed layer over the generic Service Channel client. Typed watch expressions on a
 * watch must be copied into, and taken out of, the generic client's watch of the same message
 * type. Received key/value data must fill a typed message's items only when the key, operator and
 * value fit the item's type. Keys are matched whatever their case, and a watch or message tracks
 * whether every item has been set.
 */
using System;
using VideoOS.RemoteClient.ServiceChannel;
using ConfigChangeEnum = VideoOS.SCH.Clients.SmartClient.ConfigChangeEnum;
using Xunit;

namespace VideoOS.Tests.ServiceChannel
{
    /// <summary>
    /// The rules under 138's message watch: typed watch expressions reach the generic client's
    /// watch list that is sent to the service, and received data fills typed messages.
    /// </summary>
    public class SmartClientWatchTests
    {
        [Fact]
        public void ExpressionsOfAWatchFollowIntoTheGenericWatchUntilRemovedAndUnfitOnesAreRefused()
        {
            // No token cache is given, which is enough because no server is contacted here.
            var client = new SmartClientClient(null, true);
            var watch = new WatchViewChanged();
            client.Watchers.Add(watch);
            Guid group = Guid.NewGuid();

            // A key in any case is accepted and stored in the generic watch under the item's own
            // spelling, ViewGroupID.
            Assert.True(watch.Data.TryAddExpression("viewgroupid", "equals", group.ToString()));
            var generic = client.GenericClient.MessageWatchers["ViewChanged"];
            Assert.True(generic.Expressions.Contains("ViewGroupID", "equals", group.ToString()));
            // A GUID item refuses the contains operator, a value that is not a GUID, and a key the
            // watch does not have. None of these refusals changes the generic watch.
            Assert.False(watch.Data.TryAddExpression("ViewGroupID", "contains", group.ToString()));
            Assert.False(watch.Data.TryAddExpression("ConfigID", "equals", "not a guid"));
            Assert.False(watch.Data.TryAddExpression("Unknown", "equals", group.ToString()));
            // Adding an equals expression that is already present throws, instead of returning
            // false as the Try methods do.
            Assert.Throws<ArgumentException>(() => watch.Data.ViewGroupIDExpressions.AddEqualsTo(group));
            Assert.Equal(1, generic.Expressions.Count);

            // Removing the typed expression also removes it from the generic watch, leaving that
            // watch empty.
            Assert.True(watch.Data.ViewGroupIDExpressions.Remove(watch.Data.ViewGroupIDExpressions[0]));
            Assert.Equal(0, generic.Expressions.Count);
            // Removing the typed watch removes the generic watch of the same name.
            Assert.True(client.Watchers.Remove("ViewChanged"));
            Assert.False(client.GenericClient.MessageWatchers.ContainsKey("ViewChanged"));
        }

        [Fact]
        public void MessageDataTakesKeysWhateverTheirCaseAndIsCompleteOnlyOnceEveryItemIsSet()
        {
            var message = new MessageViewChanged();
            Guid view = Guid.NewGuid();

            // Keys match whatever their case.
            Assert.True(message.Data.TrySetDataItem("configid", view.ToString()));
            // Renamed is refused for ConfigChange, and ViewID is refused because this message has
            // no such item.
            Assert.False(message.Data.TrySetDataItem("ConfigChange", "Renamed"));
            Assert.False(message.Data.TrySetDataItem("ViewID", view.ToString()));
            // Enum values are also matched without regard to case, so deleted becomes
            // ConfigChangeEnum.Deleted.
            Assert.True(message.Data.TrySetDataItem("CONFIGCHANGE", "deleted"));
            // ViewGroupID is still unset, so not every item has been touched yet.
            Assert.False(message.Data.AllDataItemsTouched);
            Assert.True(message.Data.TrySetDataItem("ViewGroupID", view.ToString()));

            Assert.True(message.Data.AllDataItemsTouched);
            Assert.Equal(view, message.Data.ConfigID.Value);
            Assert.Equal(ConfigChangeEnum.Deleted, message.Data.ConfigChange.Value);
        }

        [Fact]
        public void TimeItemsKeepTheirKindAndRefuseWhatIsNoTime()
        {
            var message = new MessageRecordingsChanged();
            var start = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);

            // A round-trip formatted UTC time is read back with the same value and with its kind
            // kept as Utc.
            Assert.True(message.Data.TrySetDataItem("StartTime", start.ToString("o")));
            // Text that does not parse as a time is refused.
            Assert.False(message.Data.TrySetDataItem("EndTime", "soon"));
            Assert.Equal(start, message.Data.StartTime.Value);
            Assert.Equal(DateTimeKind.Utc, message.Data.StartTime.Value.Kind);
            Assert.True(message.Data.TrySetDataItem("DeviceID", Guid.Empty.ToString()));
        }
    }
}
