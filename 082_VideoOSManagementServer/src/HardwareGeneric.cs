/*
 * Exposes Hardware records through the generic object protocol used by the VMO client, converting
 * each Hardware to a GenericObject2 property bag and back. Reads go through the Hardware query
 * methods and then ConvertToGenericObject2. Updates go the other way, through ConvertToHardware
 * and then Hardware.UpdateHardware, and the returned record is converted again for the reply.
 * Creation is refused, deletion is handed to Task.DeleteHardware, and two extra functions, reading
 * and changing the device password, are routed through Execute. The class holds no state, and
 * every helper is static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The FunctionHandler attributes list the function names Execute accepts. A name added here
    /// also needs a case in the Execute switch, or it falls through to the not-supported exception.
    /// </summary>
    [EntityName(EntityKind.Hardware)]
    [FunctionHandler(HardwareFunction.ChangeHardwarePassword)]
    [FunctionHandler(HardwareFunction.ReadHardwarePassword)]
    class HardwareGeneric : IGenericObjectSupport2, IGenericFunction
    {
        /// <summary>
        /// The generic object's property names (the names the VMO client reads).
        /// </summary>
        private static class Properties
        {
            public const string Address = "Address";
            public const string CreatedDate = "CreatedDate";
            public const string Description = "Description";
            public const string DriverNumber = "DriverNumber";
            public const string Enabled = "Enabled";
            public const string HardwareDriverId = "HardwareDriverId";
            public const string Id = "Id";
            public const string LastModified = "LastModified";
            public const string Name = "Name";
            /// <summary>
            /// Used only by the password functions. ConvertToGenericObject2 never emits it, so
            /// ordinary queries do not carry the password.
            /// </summary>
            public const string Password = "Password";
            public const string ProductId = "ProductId";
            public const string RecordingServerId = "RecordingServerId";
            /// <summary>
            /// The client-facing UserName property maps to Hardware.LoginId in both conversion
            /// directions.
            /// </summary>
            public const string UserName = "UserName";
        }

        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // entityName, propertiesToLoad and clientVersion are ignored, so all properties are
            // always loaded; a null Hardware from the lookup yields a null reply.
            return ConvertToGenericObject2(Hardware.QueryHardwareById(requestContext, id));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Unlike the patrolling profile adapter, ConvertToGenericObject2s keeps null entries,
            // so any null Hardware in the returned array becomes a null slot in the reply.
            return ConvertToGenericObject2s(Hardware.QueryHardwareByIds(requestContext, ids));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only the RecordingServer-to-Hardware relation is answered; any other parent/child
            // pair gets null rather than an empty array.
            if (parentEntityName == EntityKind.RecordingServer && entityName == EntityKind.Hardware)
            {
                return Hardware.QueryHardwareIdsByRecorder(requestContext, parentId);
            }

            return null;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Properties missing from the incoming object stay as a new Hardware leaves them. Only
            // the six values passed below reach UpdateHardware, so fields such as ProductId or
            // DriverNumber cannot be changed through this path.
            Hardware hardware = ConvertToHardware(genericObject);
            hardware.CustomProperties = customProperties;
            hardware = Hardware.UpdateHardware(requestContext,
                                         hardware.Id,
                                         hardware.Name,
                                         hardware.Description,
                                         hardware.Address,
                                         hardware.LoginId,
                                         hardware.Enabled);
            // The reply is built from the Hardware that UpdateHardware returns, not from the
            // client's input.
            return ConvertToGenericObject2(hardware);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            Task.DeleteHardware(requestContext, id);
        }

        /// <summary>
        /// Returns null for null input, so a failed lookup passes straight through to the client.
        /// Each object gets twelve properties and one relation to its recording server; the
        /// recording server id also appears as the RecordingServerId property.
        /// </summary>
        static GenericObject2 ConvertToGenericObject2(Hardware hardware)
        {
            if (hardware == null)
            {
                return null;
            }

            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2(Properties.Id, hardware.Id));
            properties.Add(new ObjectProperty2(Properties.Name, hardware.Name));
            properties.Add(new ObjectProperty2(Properties.Description, hardware.Description));
            properties.Add(new ObjectProperty2(Properties.CreatedDate, hardware.CreatedDate));
            properties.Add(new ObjectProperty2(Properties.LastModified, hardware.LastModified));
            properties.Add(new ObjectProperty2(Properties.Address, hardware.Address));
            properties.Add(new ObjectProperty2(Properties.Enabled, hardware.Enabled));
            properties.Add(new ObjectProperty2(Properties.UserName, hardware.LoginId));
            properties.Add(new ObjectProperty2(Properties.ProductId, hardware.ProductId));
            properties.Add(new ObjectProperty2(Properties.DriverNumber, hardware.DriverNumber));
            properties.Add(new ObjectProperty2(Properties.HardwareDriverId, hardware.HardwareDriverId));
            properties.Add(new ObjectProperty2(Properties.RecordingServerId, hardware.RecordingServerId));

            List<RelationProperty> relations = new List<RelationProperty>();
            relations.Add(new RelationProperty(EntityKind.RecordingServer, hardware.RecordingServerId));
            
            return new GenericObject2(hardware.Id, EntityKind.Hardware, properties.ToArray(), relations.ToArray());
        }

        static GenericObject2[] ConvertToGenericObject2s(Hardware[] hardwares)
        {
            var result = new List<GenericObject2>();
            foreach (Hardware hardware in hardwares)
            {
                result.Add(ConvertToGenericObject2(hardware));
            }
            return result.ToArray();
        }

        static Hardware ConvertToHardware(GenericObject2 genericObject)
        {
            return ConvertToHardware(genericObject.Properties);
        }

        /// <summary>
        /// Copies only the properties present in the bag, so a partial object from the client
        /// leaves every other field as a new Hardware has it.
        /// </summary>
        private static Hardware ConvertToHardware(ObjectProperty2[] properties)
        {
            Hardware result = new Hardware();
            if (GenericObjectHelper2.Contains(properties, Properties.Id))
            {
                result.Id = GenericObjectHelper2.GetProperty<string>(properties, Properties.Id);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.Name))
            {
                result.Name = GenericObjectHelper2.GetProperty<string>(properties, Properties.Name);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.Description))
            {
                result.Description = GenericObjectHelper2.GetProperty<string>(properties, Properties.Description);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.CreatedDate))
            {
                result.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, Properties.CreatedDate);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.LastModified))
            {
                result.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, Properties.LastModified);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.Address))
            {
                result.Address = GenericObjectHelper2.GetProperty<string>(properties, Properties.Address);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.Enabled))
            {
                result.Enabled = GenericObjectHelper2.GetProperty<bool>(properties, Properties.Enabled);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.UserName))
            {
                result.LoginId = GenericObjectHelper2.GetProperty<string>(properties, Properties.UserName);
            }
            
            if (GenericObjectHelper2.Contains(properties, Properties.ProductId))
            {
                result.ProductId = GenericObjectHelper2.GetProperty<string>(properties, Properties.ProductId);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.DriverNumber))
            {
                result.DriverNumber = GenericObjectHelper2.GetProperty<int>(properties, Properties.DriverNumber);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.HardwareDriverId))
            {
                result.HardwareDriverId = GenericObjectHelper2.GetProperty<string>(properties, Properties.HardwareDriverId);
            }

            if (GenericObjectHelper2.Contains(properties, Properties.RecordingServerId))
            {
                result.RecordingServerId = GenericObjectHelper2.GetProperty<string>(properties, Properties.RecordingServerId);
            }
            return result;
        }

        /// <summary>
        /// Dispatches on the exact function name. Both handled functions read their input from the
        /// first GenericObject2 and reply with a one-element array. A null name is reported as
        /// "&lt;Null&gt;" in the not-supported exception.
        /// </summary>
        public GenericObject2[] Execute(IGeminiRequestContext requestContext, string functionName, GenericObject2[] parameters, int clientVersion)
        {
            switch (functionName)
            {
                case HardwareFunction.ChangeHardwarePassword:
                    return ChangeHardwarePassword(requestContext, parameters);
                case HardwareFunction.ReadHardwarePassword:
                    return ReadHardwarePassword(requestContext, parameters);
                default:
                        throw VmoExceptionFactory.VMO60311_VmoFunctionNotSupportedException(functionName ?? "<Null>");
            }
        }

        private static GenericObject2[] ReadHardwarePassword(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            // Only the first parameter object is used. An empty array gives null here, and that
            // null is passed to CheckObjectReference, as is the parameter's property array on the
            // next line.
            GenericObject2 parameter = parameters.FirstOrDefault();
            Validation.CheckObjectReference(parameter, "parameters");
            Validation.CheckObjectReference(parameter.Properties, "properties");

            // The literal "Id" is the same name as Properties.Id.
            string hardwareId = GenericObjectHelper2.GetProperty<string>(parameter.Properties, "Id");
            string password = Hardware.ReadHardwarePassword(requestContext, hardwareId);
            return ConvertPasswordToGenericObject2s(hardwareId, password);
        }

        /// <summary>
        /// Wraps the password in a single GenericObject2 whose id is the hardware id. The object
        /// has no entity name and no relations, and carries only the Password property.
        /// </summary>
        private static GenericObject2[] ConvertPasswordToGenericObject2s(string hardwareId, string password)
        {
            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2(Properties.Password, password));
            GenericObject2 result = new GenericObject2(hardwareId, null, properties.ToArray(), null);
            return new GenericObject2[] { result };
        }

        /// <summary>
        /// Takes the first parameter object and reads its Id and its Password property, which holds
        /// XML text in this function. It returns the updated Hardware, converted like a query
        /// result, as a one-element array.
        /// </summary>
        private static GenericObject2[] ChangeHardwarePassword(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            GenericObject2 parameter = parameters.FirstOrDefault();
            Validation.CheckObjectReference(parameter, "parameters");
            Validation.CheckObjectReference(parameter.Properties, "properties");

            string hardwareId = GenericObjectHelper2.GetProperty<string>(parameter.Properties, "Id");
            string passwordXml = GenericObjectHelper2.GetProperty<string>(parameter.Properties, Properties.Password);
            Hardware result = Hardware.ChangeHardwarePassword(requestContext, hardwareId, passwordXml);
            
            return ConvertToGenericObject2s(new Hardware[] { result });
        }
    }
}
