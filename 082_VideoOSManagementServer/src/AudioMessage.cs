using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;

using CSCore.Codecs.WAV;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Vms.Utilities;
using SystemSettings = VideoOS.Vms.Utilities.SystemSettings;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents an audio message in a natural form.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Access through IGenericObjectSupport")]
    public sealed class AudioMessage : IAudioMessageItem
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the unique identifier of the audio message.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the audio message.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the audio message.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the last modified timestamp of the audio message.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the name of the file which the audio message was created from.
        /// </summary>
        public string OriginalFileName { get; set; }

        /// <summary>
        /// Gets or sets the audio message content.
        /// </summary>
        public string ContentBase64 { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioMessage"/> class.
        /// </summary>
        public AudioMessage()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioMessage"/> class.
        /// </summary>
        /// <param name="other">The source of the copy</param>
        internal AudioMessage(AudioMessage other)
        {
            // Shallow copy; the strings, content included, are shared with the source.
            Id = other.Id;
            Name = other.Name;
            Description = other.Description;
            LastModified = other.LastModified;
            OriginalFileName = other.OriginalFileName;
            ContentBase64 = other.ContentBase64;
        }

        #endregion Constructors

        #region Internal Properties

        /// <summary>
        /// Queries all audio message identifiers.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <returns>Identifiers of all audio messages.</returns>
        internal static string[] QueryAudioMessageIds(IGeminiRequestContext requestContext)
        {
            // Every read path checks GENERIC_READ application permission before the database
            // component is created.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Read);

            string[] ids;
            using (var component = requestContext.CreateAudioMessageComponent())
            {
                ids = component.QueryAudioMessageIds();
            }

            return ids;
        }

        /// <summary>
        /// Queries all audio
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <returns>All audio.</returns>
        internal static AudioMessage[] QueryAudioMessages(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Read);

            AudioMessage[] audioMessages;
            using (var component = requestContext.CreateAudioMessageComponent())
            {
                audioMessages = component.QueryAudioMessages();
            }

            return audioMessages;
        }

        /// <summary>
        /// Queries an audio message by unique identifier.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <param name="id">The unique identifier of the audio message to query.</param>
        /// <returns>The queried audio message.</returns>
        internal static AudioMessage QueryAudioMessageById(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Read);

            AudioMessage audioMessage;
            using (var component = requestContext.CreateAudioMessageComponent())
            {
                audioMessage = component.QueryAudioMessageById(id);
            }

            return audioMessage;
        }

        /// <summary>
        /// Queries the audio messages with the specified unique identifiers.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <param name="ids">The unique identifiers of the audio messages.</param>
        /// <returns>Audio messages.</returns>
        internal static AudioMessage[] QueryAudioMessagesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Read);

            AudioMessage[] audioMessages;
            using (var component = requestContext.CreateAudioMessageComponent())
            {
                audioMessages = component.QueryAudioMessagesByIds(ids);
            }

            return audioMessages;
        }

        /// <summary>
        /// Creates an audio message.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <param name="id">The unique identifier of the audio message to create.</param>
        /// <param name="name">The name of the audio message to create.</param>
        /// <param name="description">The description of the audio message to create.</param>
        /// <param name="originalFileName">The name of the file which this audio message was created from.</param>
        /// <param name="contentBase64">The Base64-encoded content of the audio message to create.</param>
        /// <returns>The created audio message.</returns>
        internal static AudioMessage CreateAudioMessage(IGeminiRequestContext requestContext, string id, string name, string description, string originalFileName, string contentBase64)
        {
            // Checks run before any write: permission, id normalization, name, description, then
            // content. Description is passed by ref so the normalized value is the one stored.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Edit);
            // The id is replaced with the value GetGuid returns, and that value is used for the
            // content check, the insert and the read-back.
            id = GeminiResourceComponent.GetGuid(id);
            Validation.CheckName(name, "name");
            Validation.CheckDescription(ref description, "description");
            byte[] content;
            // Decodes and validates the Base64 content here, so the component only ever receives
            // bytes that already passed the WAV format check.
            SetMessageContentValidation(requestContext, id, originalFileName, contentBase64, out content);

            // The configured message limit is passed to the component, which enforces it when
            // inserting.
            int maxMessageCount = QueryMaxMessageCount(requestContext);

            AudioMessage audioMessage;
            using (var component = requestContext.CreateAudioMessageComponent())
            {
                // The row is read back after the insert so the result carries the values as
                // stored, such as LastModified.
                component.CreateAudioMessage(id, name, description, originalFileName, content, maxMessageCount);

                audioMessage = component.QueryAudioMessageById(id);
            }
            // Notifies, audits and raises the change event only after the insert succeeded; a
            // failed insert throws before any of these run.
            Integration.TryNotifyServerAsync();

            using (VmoLogManager log = new VmoLogManager(requestContext))
            {
                log.LogEntryAuditLogger.AuditAudioMessageCreated(audioMessage.Id, audioMessage.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            Integration.FireConfigurationChanged(requestContext, EntityName.AudioMessage, audioMessage.Id, EventAction.Added, audioMessage.Name);
            return audioMessage;
        }

        /// <summary>
        /// Updates an audio message.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <param name="id">The unique identifier of the audio message to update.</param>
        /// <param name="name">The name of the audio message to update.</param>
        /// <param name="description">The description of the audio message to update.</param>
        /// <returns>The updated audio message.</returns>
        internal static AudioMessage UpdateAudioMessage(IGeminiRequestContext requestContext, string id, string name, string description)
        {
            // Update changes only name and description; content goes through SetMessageContent.
            UpdateAudioMessageValidation(requestContext, id, name, description);

            AudioMessage audioMessage;
            using (var component = requestContext.CreateAudioMessageComponent())
            {
                component.UpdateAudioMessage(id, name, description);

                audioMessage = component.QueryAudioMessageById(id);
            }
            Integration.TryNotifyServerAsync();
            Integration.FireConfigurationChanged(requestContext, EntityName.AudioMessage, id, EventAction.Updated, name);

            return audioMessage;
        }

        /// <summary>
        /// Updates an audio message.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <param name="id">The unique identifier of the audio message to update.</param>
        /// <param name="name">The name of the audio message to update.</param>
        /// <param name="description">The description of the audio message to update.</param>
        internal static void UpdateAudioMessageValidation(IGeminiRequestContext requestContext, string id, string name, string description)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Edit);

            Validation.CheckObjectId(id, "id", false);
            Validation.CheckName(name, "name");
            // Unlike in create, this CheckDescription call passes false as its third argument.
            Validation.CheckDescription(ref description, "description", false);
        }

        /// <summary>
        /// Deletes an audio message.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <param name="id">The unique identifier of the audio message to delete.</param>
        internal static void DeleteAudioMessage(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Edit);

            // The token tags this delete in the database so LogSession can attach the user and
            // remote address to it afterwards.
            Guid sessionToken = Guid.NewGuid();
            // The id is passed straight to the component here; unlike update, it is not run
            // through CheckObjectId first.
            using (var component = requestContext.CreateAudioMessageComponent())
            {
                component.DeleteAudioMessage(id, sessionToken);
            }
            Integration.TryNotifyServerAsync();
            using (VmoLogManager log = new VmoLogManager(requestContext))
            {
                log.LogSession(sessionToken, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            Integration.FireConfigurationChanged(requestContext, EntityName.AudioMessage, id, EventAction.Deleted, string.Empty);
        }

        /// <summary>
        /// Sets the audio message content. Parameter validation is the caller's responsibility.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <param name="id">Unique id of the audio message to update.</param>
        /// <param name="originalFileName">Name of the file which the new content is created from.</param>
        /// <param name="contentBase64">New content Base64-encoded.</param>
        internal static void SetMessageContent(IGeminiRequestContext requestContext, string id, string originalFileName, string contentBase64)
        {
            byte[] content;
            // Runs the same permission, id, file name and content checks as create before the
            // stored content is replaced.
            SetMessageContentValidation(requestContext, id, originalFileName, contentBase64, out content);

            // Session token links the content change to the audit entry written by LogSession
            // below.
            Guid sessionToken = Guid.NewGuid();
            using (var component = requestContext.CreateAudioMessageComponent())
            {
                component.UpdateAudioMessageContent(id, originalFileName, content, sessionToken);
            }
            Integration.TryNotifyServerAsync();

            using (VmoLogManager log = new VmoLogManager(requestContext))
            {
                log.LogSession(sessionToken, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            Integration.FireConfigurationChanged(requestContext, EntityName.AudioMessage, id, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Checks the audio message content before it is set. Exception is thrown if parameters are not allowed.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <param name="id">Unique id of the audio message to update.</param>
        /// <param name="originalFileName">Name of the file which the new content is created from.</param>
        /// <param name="contentBase64">New content Base64-encoded.</param>
        /// <param name="content">New byte content.</param>
        internal static void SetMessageContentValidation(IGeminiRequestContext requestContext, string id, string originalFileName, string contentBase64, out byte[] content)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Edit);
            Validation.CheckObjectId(id, "id", false);
            Validation.CheckName(originalFileName, "originalFileName");

            // The byte limit comes from the MaxMsgBodySize system setting and bounds the decoded
            // WAV size.
            int maxMessageSize = QueryMaxMessageSize(requestContext);

            // Check Base64-coded content size first
            Validation.CheckObjectReference(contentBase64, "contentBase64"); // null is not acceptable
            // Largest Base64 length that can decode to at most maxMessageSize bytes: round the
            // size up to a multiple of 3, then times 4/3. For example, 100 bytes rounds up to 102,
            // and 102 / 3 * 4 = 136 characters. This cheap check rejects very large input before
            // it is decoded.
            int limitBase64Length = ((maxMessageSize + 2) - ((maxMessageSize + 2) % 3)) / 3 * 4; // Base64 conversion divides input into blocks of 3*8e6 bytes ((int) n/3)*3 and each block is converted to 4 bytes. Incomplete block is padded with zeroes up to the nearest closest length (n mod 3) > 0. This can lead to maximum of 2 extra bytes, which needs to be padded. (n + 2) - ((n + 2) mod 3) assures, that the value is rounded up to the nearest 3, before it is multiplied by 4 to convert to Base 64.
            // The length check comes before decoding so an oversized string is never turned into a
            // byte array.
            if (contentBase64.Length > limitBase64Length)
            {
                throw VmoExceptionFactory.VMO60317_VmoServerServiceException();
            }

            // Convert, check decoded binary size, and try to parse content
            try
            {
                // Content is assigned only here, so every later path that reaches the out
                // parameter has a decoded value.
                content = Convert.FromBase64String(contentBase64);
            }
            catch (FormatException)
            {
                // Value passed is not treated as Base64 string, fail it
                throw VmoExceptionFactory.VMO60318_VmoServerServiceException();
            }

            // Check decoded size
            if (content.Length > maxMessageSize)
            {
                throw VmoExceptionFactory.VMO60317_VmoServerServiceException();
            }
            // Anything under 32 bytes is too short to hold the RIFF and fmt headers and is treated
            // as corrupt before the WAV reader sees it.
            if (content.Length < 32) // At least riff, length, wave, fmt, length, content should be present, 32 bytes
            {
                throw VmoExceptionFactory.VMO60318_VmoServerServiceException();
            }

            // Check content integrity
            using (MemoryStream stream = new MemoryStream(content))
            {
                // CSCore DLL seem to handle corrupt input poorly. Exceptions for different inputs are processed, sadly we seem to be unable to prevent some formats from trying to read past input stream end, which crashes unmanaged resources and leaks memory etc. Messages accepted as valid by CSCore are played by EventServerAgent fine, which is currently our primary concern. All unmanaged crashes seem to be cause by access violations and not recoverable. It's better to expect them and prevent upload of erroneous sounds, than allowing corruption.
                WaveFileReader source = null;
                try
                {
                    try
                    {
                        // Any exception from the reader is mapped to the corrupt-content error;
                        // the format checks below run only on a parsed header.
                        source = new WaveFileReader(stream);
                    }
                    catch (Exception)
                    {
                        // Source is corrupt
                        throw VmoExceptionFactory.VMO60318_VmoServerServiceException();
                    }

                    // Source is valid, check its format: 16 kHz, 16 bit, mono PCM
                    if (source.WaveFormat.WaveFormatTag != CSCore.AudioEncoding.Pcm || source.WaveFormat.SampleRate != 16000 || source.WaveFormat.BitsPerSample != 16 || source.WaveFormat.Channels != 1)
                    {
                        // Only 16 kHz, 16-bit, mono PCM is accepted; a different format gets its
                        // own error code, separate from corrupt data.
                        throw VmoExceptionFactory.VMO60319_VmoServerServiceException();
                    }
                }
                finally
                {
                    // The reader is disposed whether the format check passes or throws; on the
                    // first failure path source is still null, so nothing is disposed.
                    if (source != null)
                    {
                        source.Dispose();
                        source = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the audio message content. Parameter validation is the caller's responsibility.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <param name="id">Unique id of the audio message to fetch.</param>
        internal static string GetMessageContent(IGeminiRequestContext requestContext, string id)
        {
            // Here the id is checked before permission, the reverse of the other methods.
            Validation.CheckObjectId(id, "id", false);
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Read);

            using (var component = requestContext.CreateAudioMessageComponent())
            {
                byte[] content = component.QueryAudioMessageContentById(id);
                return Convert.ToBase64String(content);
            }
        }

        /// <summary>
        /// Obtains maximum allowed audio size.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <returns>Maximum message size allowed.</returns>
        private static int QueryMaxMessageSize(IGeminiRequestContext requestContext)
        {
            using (var component = requestContext.CreateManagementServerComponent())
            {
                // The setting is parsed with the invariant culture; a non-numeric value throws
                // FormatException from this conversion.
                return Convert.ToInt32(component.GetSystemSetting(SystemSettings.SettingList.AudioMessageMaxBytes), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Obtains the maximum allowed messages count.
        /// </summary>
        /// <param name="requestContext">Identifies caller to the method.</param>
        /// <returns>Message count allowed.</returns>
        private static int QueryMaxMessageCount(IGeminiRequestContext requestContext)
        {
            using (var component = requestContext.CreateManagementServerComponent())
            {
                return Convert.ToInt32(component.GetSystemSetting(SystemSettings.SettingList.AudioMessageMaxCount), CultureInfo.InvariantCulture);
            }
        }

        #endregion Internal Properties
    }
}
