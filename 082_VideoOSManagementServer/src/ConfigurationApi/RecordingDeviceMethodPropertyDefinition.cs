/*
 * Factory methods that create the Configuration API properties used for device recording
 * retrieval, along with constants for the property keys callers look up. Each method builds a
 * fresh Property from the value passed in and sets fixed metadata: value type, whether it is
 * settable, display name, translation ids and, where needed, extra value-type info. Times and
 * Guids are converted through PropertyTypesHelper.GetValue. User name and device path are passed
 * through as strings. Related tasks are stored as a string array and not as a single value.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class RecordingDeviceMethodPropertyDefinition
    {
        /// <summary>
        /// Property key for Identifier
        /// </summary>
        public const string IdentifierPropertyName = "Identifier";
        /// <summary>
        /// Property key for RelatedTasks
        /// </summary>
        public const string RelatedTasksPropertyName = "RelatedTasks";
        /// <summary>
        /// Property key for UserName
        /// </summary>
        public const string UserNamePropertyName = "UserName";
        /// <summary>
        /// Property key for CreationTime
        /// </summary>
        public const string CreationTimePropertyName = "CreationTime";
        /// <summary>
        /// Property key for Device
        /// </summary>
        public const string DevicePropertyName = "Device";

        /// <summary>
        /// Property for startTime
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property StartTimeProperty(DateTime startTime)
        {
            // Settable DateTime input with no server-side validation. Its key is the literal
            // "startTime" and not one of the constants above.
            return new VideoOS.ConfigurationAPI.Property("startTime", PropertyTypesHelper.GetValue(startTime))
            {
                ValueType = "DateTime",
                IsSettable = true,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyDeviceRecordingStartTime,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDeviceRecordingStartTime",
            };
        }

        /// <summary>
        /// Property for endTime
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property EndTimeProperty(DateTime endTime)
        {
            // Mirrors StartTimeProperty under the key "endTime". Nothing here checks that the end
            // time comes after the start time.
            return new VideoOS.ConfigurationAPI.Property("endTime", PropertyTypesHelper.GetValue(endTime))
            {
                ValueType = "DateTime",
                IsSettable = true,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyDeviceRecordingEndTime,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDeviceRecordingEndTime",
            };
        }
        
        /// <summary>
        /// Property for Identifier
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property IdentifierProperty(Guid identifier)
        {
            // The Guid is turned into the property value by PropertyTypesHelper, and ValueType is
            // declared as "String". The property is settable.
            return new VideoOS.ConfigurationAPI.Property(IdentifierPropertyName, PropertyTypesHelper.GetValue(identifier))
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyDeviceEdgeRetrievalIdentifier,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDeviceEdgeRetrievalIdentifier",
                ToolTipTranslationId = "PropertyDeviceEdgeRetrievalIdentifierToolTip",
            };
        }
        
        /// <summary>
        /// Property for UserName
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property UserNameProperty(string userName)
        {
            // The user name is stored as given, so a null argument becomes a null value.
            // IsSettable is false, so this is a read-only field.
            return new VideoOS.ConfigurationAPI.Property(UserNamePropertyName, userName)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyDeviceEdgeRetrievalUserName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDeviceEdgeRetrievalUserName",
            };
        }
        
        /// <summary>
        /// Property for CreationTime
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property CreationTimeProperty(DateTime creationTime)
        {
            // Read-only DateTime, converted the same way as the start and end times.
            return new VideoOS.ConfigurationAPI.Property(CreationTimePropertyName, PropertyTypesHelper.GetValue(creationTime))
            {
                ValueType = "DateTime",
                IsSettable = false,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyDeviceRecordingCreationTime,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDeviceRecordingCreationTime",
            };
        }
        
        /// <summary>
        /// Property for Device
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property DeviceProperty(ConfigurationItemPath devicePath)
        {
            // Stores the path's Text form, so a null devicePath throws NullReferenceException.
            // ItemReference true marks the value as a reference to another configuration item.
            return new VideoOS.ConfigurationAPI.Property(DevicePropertyName, devicePath.Text)
            {
                ValueType = "Path",
                IsSettable = false,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyDeviceEdgeRetrievalDevicePath,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = "PropertyDeviceEdgeRetrievalDevicePath",
                ToolTipTranslationId = "PropertyDeviceEdgeRetrievalDevicePathToolTip",
                ValueTypeInfos = new[]
                {
                    new VideoOS.ConfigurationAPI.ValueTypeInfo()
                    {
                        // Limits the referenced item type to "Camera".
                        Name = "PathItemType",
                        Value = "Camera",
                    },
                },
            };
        }
        
        /// <summary>
        /// Property for RelatedTasks
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property RelatedTasksProperty(IEnumerable<Guid> relatedTasks)
        {
            // The scalar value is left as an empty string. The task ids are carried in ValueArray,
            // which is filled in below.
            VideoOS.ConfigurationAPI.Property property = new VideoOS.ConfigurationAPI.Property(RelatedTasksPropertyName, "")
            {
                ValueType = "Array",
                IsSettable = true,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyDeviceEdgeRetrievalRelatedTasks,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDeviceEdgeRetrievalRelatedTasks",
                ToolTipTranslationId = "PropertyDeviceEdgeRetrievalRelatedTasksToolTip",
                UIImportance = VideoOS.ConfigurationAPI.UIImportance.Default,
                SortKey = 100,
            };
            
            List<string> relatedTasksArray = new List<string>();
            // Enumerated once; a null sequence throws NullReferenceException, and an empty one
            // gives an empty ValueArray.
            foreach (var value in relatedTasks)
            {
                // Guid.ToString() uses the default "D" format: 32 lowercase hex digits in
                // hyphen-separated groups of 8-4-4-4-12.
                relatedTasksArray.Add(value.ToString());
            }
            property.ValueArray = relatedTasksArray.ToArray();
            
            // Declares each array element to be a string, which matches the Guid text stored
            // above.
            property.ValueTypeInfos = new[]
            {
                new VideoOS.ConfigurationAPI.ValueTypeInfo()
                {
                    Name = "ArrayValueType",
                    Value = "String",
                }
            };
            return property;
        }
    }
}
