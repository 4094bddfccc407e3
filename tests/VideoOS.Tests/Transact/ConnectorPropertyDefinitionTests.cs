/*
 * Checks the argument checks of connector property definitions. A minimal ConnectorDefinition
 * yields a string property and an integer property. The test supplies the host's display name, so
 * one instance is valid and one is not. The options property is built directly, to show that an
 * empty option list, repeated keys and repeated display names are each refused in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Transact.Connector;
using VideoOS.Platform.Transact.Connector.Property;
using Xunit;

namespace VideoOS.Tests.Transact
{
    public class ConnectorPropertyDefinitionTests
    {
        /// <summary>
        /// A connector plug-in's definition, declaring its settings as a TCP client connector does.
        /// </summary>
        private sealed class TcpConnectorDefinition : ConnectorDefinition
        {
            private readonly string _hostDisplayName;

            /// <summary>
            /// The display name is stored unchecked here; it is validated only when the HOST
            /// definition is built during enumeration.
            /// </summary>
            public TcpConnectorDefinition(string hostDisplayName)
            {
                _hostDisplayName = hostDisplayName;
            }

            public override Guid Id => new Guid("5B0E3C52-3F49-4C1E-9A57-0D7C1B2E6A11");
            public override string Name => "tcp-client";
            public override string DisplayName => "TCP client connector";
            public override string VersionText => "1.0";
            public override string Manufacturer => "Tests";
            public override void Init() { }
            public override void Close() { }
            public override ConnectorInstance CreateConnectorInstance() => throw new NotSupportedException();

            /// <summary>
            /// This is an iterator: the property definitions, and their checks, run only when the
            /// sequence is enumerated, which is why the tests call ToList.
            /// </summary>
            public override IEnumerable<ConnectorPropertyDefinition> GetPropertyDefinitions()
            {
                yield return new ConnectorStringPropertyDefinition("HOST", _hostDisplayName, string.Empty, "The host to connect to");
                // The port defaults to 8080 and is bounded to 0–65535.
                yield return new ConnectorIntegerPropertyDefinition("PORT", "Port", 8080, "The port to connect to") { MinValue = 0, MaxValue = 65535 };
            }
        }

        [Fact]
        public void DeclaredPropertiesValidateAndAnEmptyRequiredOneIsRefused()
        {
            // Well-formed definitions pass their checks; a blank display name does not.
            new TcpConnectorDefinition("Host name").GetPropertyDefinitions().ToList();

            // A whitespace-only display name counts as blank and is refused, naming displayName as
            // the parameter.
            var refused = Assert.Throws<ArgumentException>(() => new TcpConnectorDefinition("  ").GetPropertyDefinitions().ToList());
            Assert.Equal("displayName", refused.ParamName);
        }

        [Fact]
        public void OptionsThatCannotBeToldApartAreRefused()
        {
            Assert.Equal("valueOptions", Assert.Throws<ArgumentException>(() => new ConnectorOptionsPropertyDefinition(
                "MODE", "Mode", "a", null, new ConnectorPropertyValueOption[0])).ParamName);

            var sameKey = Assert.Throws<ArgumentException>(() => new ConnectorOptionsPropertyDefinition("MODE", "Mode", "a", null,
                new[] { new ConnectorPropertyValueOption("a", "ASCII"), new ConnectorPropertyValueOption("a", "UTF-8") }));
            Assert.Contains("keys", sameKey.Message);

            // Distinct keys are not enough: two options showing the same text are refused as well.
            var sameName = Assert.Throws<ArgumentException>(() => new ConnectorOptionsPropertyDefinition("MODE", "Mode", "a", null,
                new[] { new ConnectorPropertyValueOption("a", "Text"), new ConnectorPropertyValueOption("u", "Text") }));
            Assert.Contains("display names", sameName.Message);
        }
    }
}
