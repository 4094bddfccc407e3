/*
 * Builds a trigger-event command package and copies it into a transfer object with its own
 * call-context DTO. It writes an array of these with DataContractSerializer, reads the array back
 * and rebuilds the packages, then checks that the event ids, the metadata value and the caller's
 * account and IP address survive the trip. A second test shows that rebuilding refuses a transfer
 * object whose call context is null.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Rule;
using Xunit;

namespace VideoOS.Tests.Integration
{
    public class CommandPackageTests
    {
        [Fact]
        public void TriggerEventPackageRoundTripsThroughItsDataContract()
        {
            var metaData = new EventMetaDataCollection();
            metaData.Add("Plate", new EventMetaData("Plate", EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.String, "AB123"));
            var triggerEvent = new TriggerEvent(Guid.NewGuid(), Guid.NewGuid(), metaData);
            // The caller's SID, account and IP address are copied field by field into the
            // communication DTO below, so the round trip covers only what that DTO carries.
            var package = new CommandPackage(new TriggerCustomEventCommand(triggerEvent), new BasicCallContextInfo("S-1-5-21-1", @"DOMAIN\user", "127.0.0.1"));

            ICallContextInfo context = package.CallContextInfo;
            var dto = new TriggerEventCommandPackageDto(package.CommandBase,
                new CommunicationCallContextDto(context.UserSid, context.UserDomainAccountName, context.LocationIPAddress));
            // The serializer is built for the array type because CreateCommandPackages takes an
            // array, and ReadObject has to use the same root type that was written.
            var serializer = new DataContractSerializer(typeof(TriggerEventCommandPackageDto[]));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new[] { dto });
            // Rewinding is required because after WriteObject the stream sits at its end, and
            // ReadObject would have nothing left to read.
            stream.Position = 0;
            Collection<CommandPackage> received = TriggerEventCommandPackageDto.CreateCommandPackages((TriggerEventCommandPackageDto[])serializer.ReadObject(stream));

            // Assert.Single both checks that exactly one package came back and returns it, so the
            // cast check and the field comparisons work on that one copy.
            CommandPackage copy = Assert.Single(received);
            TriggerEvent copyEvent = Assert.IsType<TriggerCustomEventCommand>(copy.CommandBase).TriggerEvent;
            Assert.Equal(triggerEvent.SourceId, copyEvent.SourceId);
            Assert.Equal(triggerEvent.EventTypeId, copyEvent.EventTypeId);
            Assert.Equal("AB123", copyEvent.MetaData["Plate"].GetValueAsString());
            Assert.Equal(@"DOMAIN\user", copy.CallContextInfo.UserDomainAccountName);
            Assert.Equal("127.0.0.1", copy.CallContextInfo.LocationIPAddress);
        }

        [Fact]
        public void PackageWithoutCallContextIsRefused()
        {
            // A null context DTO is the refused case. The DTO is built outside the lambda, so the
            // ArgumentException has to come from CreateCommandPackages and not from the
            // constructor.
            var dto = new TriggerEventCommandPackageDto(new TriggerCustomEventCommand(new TriggerEvent(Guid.NewGuid(), Guid.NewGuid())), null);

            Assert.Throws<ArgumentException>(() => TriggerEventCommandPackageDto.CreateCommandPackages(new[] { dto }));
        }
    }
}
