/*
 * Checks that the server-side configuration contract types and the client service types share one
 * wire format. An object serialized with DataContractSerializer as one type is read back as the
 * other. The test covers a configuration item with a property and a child, a client item filter
 * read by the server, and an argument fault detail.
 */
using System.IO;
using System.Runtime.Serialization;
using VideoOS.ConfigurationAPI;
using Xunit;
using Client = VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Tests.ConfigurationApi
{
    public class ConfigurationContractTests
    {
        /// <summary>
        /// Writes with a serializer for TIn and reads with one for TOut from the same stream. A
        /// round trip therefore succeeds only if both types agree on data contract names,
        /// namespaces and member names.
        /// </summary>
        private static TOut Send<TIn, TOut>(TIn value)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(TIn)).WriteObject(stream, value);
                // The stream is rewound after writing, because otherwise the reader would start at
                // its end.
                stream.Position = 0;
                return (TOut)new DataContractSerializer(typeof(TOut)).ReadObject(stream);
            }
        }

        [Fact]
        public void ServerItemsFiltersAndFaultsReadAsThePlatformClientTypes()
        {
            var item = new ConfigurationItem
            {
                Path = "Camera[1]",
                ParentPath = "/CameraFolder",
                ItemType = ItemTypes.Camera,
                ItemCategory = "Item",
                DisplayName = "Door",
                MethodIds = new[] { "AddPtzPreset" },
                EnableProperty = new EnablePropertyInfo { Enabled = true, DisplayName = "Enabled" },
                Properties = new[]
                {
                    new Property("Fps", "Frames", "8")
                    {
                        ValueType = ValueTypes.IntType,
                        IsSettable = true,
                        ValueTypeInfos = new[] { new ValueTypeInfo { Name = ValueTypeInfoNames.MaxValue, Value = "30" } },
                    },
                },
                Children = new[] { new ConfigurationItem { Path = "PtzPreset[2]", ItemCategory = "ChildItem" } },
                ChildrenFilled = true,
            };

            Client.ConfigurationItem received = Send<ConfigurationItem, Client.ConfigurationItem>(item);

            Assert.Equal("Camera[1]", received.Path);
            // The server's ItemTypes.Camera arrives as the string "Camera" and ValueTypes.IntType
            // arrives as "Int", so the client sees these values as plain text.
            Assert.Equal("Camera", received.ItemType);
            Assert.Equal(new[] { "AddPtzPreset" }, received.MethodIds);
            Assert.True(received.EnableProperty.Enabled);
            Assert.Equal("Fps", received.Properties[0].Key);
            Assert.Equal("Frames", received.Properties[0].DisplayName);
            Assert.Equal("8", received.Properties[0].Value);
            Assert.Equal("Int", received.Properties[0].ValueType);
            Assert.True(received.Properties[0].IsSettable);
            Assert.Equal("30", received.Properties[0].ValueTypeInfos[0].Value);
            Assert.Equal("PtzPreset[2]", received.Children[0].Path);
            Assert.True(received.ChildrenFilled);

            // A client's QueryItems filter, as the server reads it.
            var clientFilter = new Client.ItemFilter("Camera",
                new[] { new Client.PropertyFilter("Name", Client.Operator.Contains, "Door") }, Client.EnableFilter.Disabled);
            // This is the reverse direction: the filter built with the client's constructor must
            // read as the server's ItemFilter with the same enum values.
            ItemFilter filter = Send<Client.ItemFilter, ItemFilter>(clientFilter);
            Assert.Equal(EnableFilter.Disabled, filter.EnableFilter);
            Assert.Equal(Operator.Contains, filter.PropertyFilters[0].Operator);
            Assert.Equal("Door", filter.PropertyFilters[0].Value);

            // The fault detail that the platform's item factory catches.
            var fault = Send<ConfigurationFaultException.ArgumentExceptionFault, Client.ArgumentExceptionFault>(
                new ConfigurationFaultException.ArgumentExceptionFault { Message = "Unknown item type" });
            Assert.Equal("Unknown item type", fault.Message);
        }
    }
}
