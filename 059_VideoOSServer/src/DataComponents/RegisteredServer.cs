/*
 * Describes one entry of the RegisteredServers table and offers a static query for the enabled
 * entries of one service type. The query goes through a private nested component. That component
 * runs a parameterized inline SELECT inside Connection.ExecuteRetryable and maps each row with a
 * column-binder helper. The Addresses column holds XML, which is turned into ServerAddress objects
 * while each row is bound.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents
{
    internal sealed class RegisteredServer
    {
        public Guid IDServer { get; set; }

        public Guid Type { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public ServerAddress[] Addresses { get; set; }

        public bool Trusted { get; set; }

        public string CustomData { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// The using block disposes the component once the array is returned, and also when the
        /// query throws. The SQL excludes disabled rows, so every returned entry has Enabled set to
        /// true.
        /// </summary>
        public static RegisteredServer[] QueryRegisteredServersByType(Guid serviceType)
        {
            using (var comp = new RegisteredServerComponent())
            {
                return comp.QueryRegisteredServersByType(serviceType);
            }
        }

        private sealed class RegisteredServerComponent : VmoResourceComponent
        {
            public RegisteredServer[] QueryRegisteredServersByType(Guid serviceType)
            {
                return Connection.ExecuteRetryable(() =>
                {
                    this.PrepareSqlBatch();
                    // The service type is bound as a parameter instead of being written into the
                    // statement text. Only rows with Enabled = 1 are selected.
                    this.AddStatement("SELECT [IDServer], [Type], [Name], [Description], [Addresses], [Trusted], [CustomData], [Enabled] FROM [RegisteredServers] WHERE [Type] = @serviceType AND [Enabled] = 1");
                    this.BindGuidType("@serviceType", serviceType);

                    DatabaseDataReader reader = this.ExecuteReader();
                    // The list is created inside the lambda, so a retried attempt carries no rows
                    // over from a failed one. No match gives an empty array, not null.
                    var retval = new List<RegisteredServer>();

                    while (reader.Read())
                    {
                        retval.Add(RegisteredServerColumns.Bind(reader));
                    }

                    return retval.ToArray();
                });
            }

            private static class RegisteredServerColumns
            {
                private static DatabaseColumnBinder IDServer = new DatabaseColumnBinder("IDServer");
                private static DatabaseColumnBinder Type = new DatabaseColumnBinder("Type");
                private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
                private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
                private static DatabaseColumnBinder Addresses = new DatabaseColumnBinder("Addresses");
                private static DatabaseColumnBinder Trusted = new DatabaseColumnBinder("Trusted");
                private static DatabaseColumnBinder CustomData = new DatabaseColumnBinder("CustomData");
                private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");

                /// <summary>
                /// Maps the current row. The Addresses text is passed to
                /// ServerAddresses.GetFromXml, and the result is cast to List&lt;ServerAddress&gt;
                /// and then copied into an array.
                /// </summary>
                public static RegisteredServer Bind(DatabaseDataReader reader)
                {
                    return new RegisteredServer
                    {
                        IDServer = IDServer.GetStringAsGuid(reader),
                        Type = Type.GetStringAsGuid(reader),
                        Name = Name.GetString(reader),
                        Description = Description.GetString(reader),
                        Addresses = ((List<ServerAddress>)ServerAddresses.GetFromXml(Addresses.GetString(reader))).ToArray(),
                        Trusted = Trusted.GetBoolean(reader),
                        CustomData = CustomData.GetString(reader),
                        Enabled = Enabled.GetBoolean(reader)
                    };
                }
            }
        }
    }
}
