using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Deals with the AudioMessage entity in the generic way.
    /// </summary>
    [EntityName("AudioMessage")]
    [FunctionHandler("SetAudioMessageContent")]
    [FunctionHandler("GetAudioMessageContent")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Is a more file for boiler-plate code")]
    internal class AudioMessageGeneric : IGenericObjectSupport2, IGenericFunction
    {
        #region IGenericObjectSupport2 Members

        /// <summary>
        /// Queries one audio message.
        /// </summary>
        /// <param name="requestContext">Contains data needed to handle the call</param>
        /// <param name="entityName">Name of the entity to query.</param>
        /// <param name="id">Id of the object to query.</param>
        /// <param name="propertiesToLoad">Not in this implementation</param>
        /// <param name="clientVersion">Client version in MAJOR.MINOR format, 0.0 means not supplied</param>
        /// <returns>The audio message.</returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A null result from the lookup is passed through as null, not as an error.
            return ConvertToGenericObject2(AudioMessage.QueryAudioMessageById(requestContext, id));
        }

        /// <summary>
        /// Queries multiple audio messages from their ids.
        /// </summary>
        /// <param name="requestContext">Contains data needed to handle the call</param>
        /// <param name="ids">The ids of the audio messages.</param>
        /// <param name="propertiesToLoad">Not in this implementation</param>
        /// <param name="clientVersion">Client version in MAJOR.MINOR format, 0.0 means not supplied</param>
        /// <returns>The audio messages.</returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToObject2s(AudioMessage.QueryAudioMessagesByIds(requestContext, ids));
        }

        /// <summary>
        /// Queries all audio messages.
        /// </summary>
        /// <param name="requestContext">Contains data needed to handle the call</param>
        /// <param name="entityName">Name of the collection to query.</param>
        /// <param name="parentEntityName">Name of the parent entity of the collection.</param>
        /// <param name="parentId">Id of the parent object.</param>
        /// <param name="propertiesToLoad">Not in this implementation</param>
        /// <param name="clientVersion">Client version in MAJOR.MINOR format, 0.0 means not supplied</param>
        /// <returns>The ids of all audio messages.</returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only the audio message collection under the management server has ids here; any
            // other request returns null.
            if (parentEntityName == "ManagementServer" && entityName == "AudioMessage")
            {
                return AudioMessage.QueryAudioMessageIds(requestContext);
            }
            return null;
        }

        /// <summary>
        /// Creates an audio message.
        /// </summary>
        /// <param name="requestContext">Contains data needed to handle the call</param>
        /// <param name="entityName">The entity name.</param>
        /// <param name="properties">The audio message properties.</param>
        /// <param name="customProperties">The audio message custom properties.</param>
        /// <param name="clientVersion">Client version in MAJOR.MINOR format, 0.0 means not supplied</param>
        /// <returns>The created audio message.</returns>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Values missing from the properties stay null and are left to the validation in
            // CreateAudioMessage.
            AudioMessage audioMessage = ConvertToAudioMessage(properties);

            // Whatever LastModified the client sent is dropped; only the listed fields are passed
            // to create.
            audioMessage = AudioMessage.CreateAudioMessage(requestContext, audioMessage.Id, audioMessage.Name, audioMessage.Description, audioMessage.OriginalFileName, audioMessage.ContentBase64);

            return ConvertToGenericObject2(audioMessage);
        }

        /// <summary>
        /// Updates an audio message.
        /// </summary>
        /// <param name="requestContext">Contains data needed to handle the call</param>
        /// <param name="genericObject">The audio message properties</param>
        /// <param name="customProperties">The audio message custom properties</param>
        /// <param name="clientVersion">Client version in MAJOR.MINOR format, 0.0 means not supplied</param>
        /// <returns>The updated audio message</returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            AudioMessage audioMessage = ConvertToAudioMessage(genericObject);

            // Only id, name and description reach the update; any content or file name in the
            // object is ignored.
            audioMessage = AudioMessage.UpdateAudioMessage(requestContext, audioMessage.Id, audioMessage.Name, audioMessage.Description);

            return ConvertToGenericObject2(audioMessage);
        }

        /// <summary>
        /// Deletes an audio message.
        /// </summary>
        /// <param name="requestContext">Contains data needed to handle the call</param>
        /// <param name="id">The audio message id</param>
        /// <param name="clientVersion">Client version in MAJOR.MINOR format, 0.0 means not supplied</param>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            AudioMessage.DeleteAudioMessage(requestContext, id);
        }

        #endregion IGenericObjectSupport2 Members

        #region IGenericFunction Members

        /// <summary>
        /// Executes a given function on audio messages.
        /// </summary>
        /// <param name="requestContext">Contains data needed to handle the call</param>
        /// <param name="functionName">Name of function to be executed</param>
        /// <param name="parameters">Input data needed to handle the call</param>
        /// <param name="clientVersion">Client version in MAJOR.MINOR format, 0.0 means not supplied</param>
        /// <returns>The return value of the function, filled with function-specific results</returns>
        public GenericObject2[] Execute(IGeminiRequestContext requestContext, string functionName, GenericObject2[] parameters, int clientVersion)
        {
            switch (functionName)
            {
                case "SetAudioMessageContent":
                    return SetAudioMessageContent(requestContext, parameters);
                case "GetAudioMessageContent":
                    return GetAudioMessageContent(requestContext, parameters);
                // A null function name is shown as "<Null>" in the exception so the message always
                // names something.
                default: // Unsupported function
                    throw VmoExceptionFactory.VMO60311_VmoFunctionNotSupportedException(functionName ?? "<Null>");
            }
        }

        /// <summary>
        /// Changes the audio message content.
        /// </summary>
        /// <param name="requestContext">Information about the VMS user.</param>
        /// <param name="parameters">Parameters: Id - unique id of the message to change, OriginalFileName - name of the file contents are taken from, Content - new Base64-encoded content.</param>
        /// <returns>null if success, otherwise throws the appropriate exception.</returns>
        private static GenericObject2[] SetAudioMessageContent(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            // Only the first parameter object is read and any others are ignored; a null array
            // throws before the reference check runs.
            var parameter = parameters.FirstOrDefault();
            Validation.CheckObjectReference(parameter, "parameters");
            Validation.CheckObjectReference(parameter.Properties, "properties");

            // Missing properties come back as null and are rejected by the validation in
            // SetMessageContent.
            string id = parameter.Properties.GetPropertyOrDefault<string>("Id");

            string originalFileName = parameter.Properties.GetPropertyOrDefault<string>("OriginalFileName");

            string contentBase64 = parameter.Properties.GetPropertyOrDefault<string>("Content");

            AudioMessage.SetMessageContent(requestContext, id, originalFileName, contentBase64);

            // A successful call returns null, not an empty array.
            return null;
        }

        /// <summary>
        /// Returns the message content.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <param name="parameters">Parameters: Id - audio message unique id.</param>
        /// <returns>Message content encoded in Base64.</returns>
        private static GenericObject2[] GetAudioMessageContent(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            var parameter = parameters.FirstOrDefault();
            Validation.CheckObjectReference(parameter, "parameters");
            Validation.CheckObjectReference(parameter.Properties, "properties");

            string id;
            // A missing Id becomes null, which GetMessageContent rejects through CheckObjectId.
            if (!parameter.Properties.TryGetProperty<string>("Id", out id))
            {
                id = null;
            }
            string contentBase64 = AudioMessage.GetMessageContent(requestContext, id);

            var properties = new[] { new ObjectProperty2("Content", contentBase64) };
            // The result object carries the requested id but no entity type, and only the Content
            // property.
            var genericObject = new GenericObject2(id, null, properties, null);

            return new[] { genericObject };
        }

        #endregion IGenericFunction Members

        #region Private Methods

        /// <summary>
        /// Converts the audio message to a generic object.
        /// </summary>
        /// <param name="item">An audio message</param>
        /// <returns>The audio message in its generic form.</returns>
        private static GenericObject2 ConvertToGenericObject2(AudioMessage item)
        {
            // Null in gives null out, so a missing object stays null in lists as well.
            if (item == null)
                return null;

            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", item.Id));
            properties.Add(new ObjectProperty2("Name", item.Name));
            properties.Add(new ObjectProperty2("Description", item.Description));
            properties.Add(new ObjectProperty2("LastModified", item.LastModified));
            // Content is never included here; clients fetch it with the GetAudioMessageContent
            // function.
            properties.Add(new ObjectProperty2("OriginalFileName", item.OriginalFileName));
            return new GenericObject2(item.Id, EntityName.AudioMessage, properties.ToArray(), null);
        }

        /// <summary>
        /// Converts the audio messages to generic objects.
        /// </summary>
        /// <param name="items">The audio messages.</param>
        /// <returns>The audio messages in their generic form.</returns>
        private static GenericObject2[] ConvertToObject2s(AudioMessage[] items)
        {
            List<GenericObject2> result = new List<GenericObject2>();
            // A null array throws here; null entries in it become null results.
            foreach (AudioMessage item in items)
            {
                result.Add(ConvertToGenericObject2(item));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Converts a generic object to an audio message.
        /// </summary>
        /// <param name="genericObject">A generic object for the audio message.</param>
        /// <returns>The audio message.</returns>
        private static AudioMessage ConvertToAudioMessage(GenericObject2 genericObject)
        {
            return ConvertToAudioMessage(genericObject.Properties);
        }

        /// <summary>
        /// Converts an array of properties to an audio message.
        /// </summary>
        /// <param name="properties">The properties for the audio message.</param>
        /// <returns>The audio message.</returns>
        private static AudioMessage ConvertToAudioMessage(ObjectProperty2[] properties)
        {
            AudioMessage audioMessage = new AudioMessage();
            // Each property is copied only if present, so absent ones keep their default: null, or
            // DateTime.MinValue for LastModified.
            if (properties.Contains("Id"))
            {
                audioMessage.Id = properties.GetProperty<string>("Id");
            }
            if (properties.Contains("Name"))
            {
                audioMessage.Name = properties.GetProperty<string>("Name");
            }
            if (properties.Contains("Description"))
            {
                audioMessage.Description = properties.GetProperty<string>("Description");
            }
            if (properties.Contains("LastModified"))
            {
                audioMessage.LastModified = properties.GetProperty<DateTime>("LastModified");
            }
            if (properties.Contains("OriginalFileName"))
            {
                audioMessage.OriginalFileName = properties.GetProperty<string>("OriginalFileName");
            }
            if (properties.Contains("Content"))
            {
                audioMessage.ContentBase64 = properties.GetProperty<string>("Content");
            }

            return audioMessage;
        }
        #endregion Private Methods
    }
}
