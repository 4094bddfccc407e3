using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represent an AudioMessage instance.
    /// </summary>
    [EntityName("AudioMessage")]
    public class AudioMessage : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Initializes a new instance of the AudioMessage class.
        /// </summary>
        /// <param name="managementServer">The ManagementServer instance to attach to.</param>
        /// <param name="name">The name of the AudioMessage instance.</param>
        /// <param name="description">The description of the AudioMessage instance.</param>
        /// <param name="originalFileName">The original file name of the AudioMessage.</param>
        /// <param name="content">The content as byte array.</param>
        public AudioMessage(ManagementServer managementServer, string name, string description, string originalFileName, byte[] content)
            : this(managementServer.Repositories, name, description, originalFileName, content)
        {
        }

        /// <summary>
        /// Internal constructor that builds a new, not yet created message from raw arguments. The
        /// chained constructor gives an empty internal id, and Create uses that to add it on the
        /// server.
        /// </summary>
        internal AudioMessage(IVmoRepositories repositories, string name, string description, string originalFileName, byte[] content)
            : this(String.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            // The version check runs before the argument checks, so an older server fails here
            // even when every argument is valid.
            ThrowIfCheckVersionFail(ServerVersions.v11_2);

            // Every argument is required and any null throws at once. Empty strings and a
            // zero-length content array are let through unchecked.
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (description == null)
            {
                throw new ArgumentNullException(nameof(description));
            }

            if (originalFileName == null)
            {
                throw new ArgumentNullException(nameof(originalFileName));
            }

            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            SetPropertyValue("Name", name);
            SetPropertyValue("Description", description);
            SetPropertyValue("OriginalFileName", originalFileName);
            // Content is held as a Base64 string in the property bag. For example, 3 bytes encode
            // to 4 characters, so the stored text is about four thirds of the audio size.
            SetPropertyValue("Content", Convert.ToBase64String(content));
        }

        internal AudioMessage(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Gets or sets the name for the AudioMessage.
        /// </summary>
        public string Name
        {
            get => GetPropertyValue<string>("Name");
            set => SetPropertyValue("Name", value);
        }

        /// <summary>
        /// Gets or sets the description for the AudioMessage.
        /// </summary>
        public string Description
        {
            get => GetPropertyValue<string>("Description");
            set => SetPropertyValue("Description", value);
        }

        /// <summary>
        /// Gets the original filename for the AudioMessage.
        /// </summary>
        public string OriginalFileName => GetPropertyValue<string>("OriginalFileName");

        /// <summary>
        /// Gets the timestamp when the AudioMessage was last modified.
        /// </summary>
        public DateTime LastModified => GetPropertyValue<DateTime>("LastModified");

        /// <summary>
        /// Refresh cached data, reloads all properties on this instance.
        /// </summary>
        public void Refresh()
        {
            // Refresh, Update, Delete and the content calls all check state first, so they are
            // only used on an instance that exists on the server.
            ThrowIfNotCreatedOrDeleted();
            // This reloads the properties from the server and replaces any changes made locally
            // that have not been sent with Update.
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Creates an instance of the AudioMessage on VMS.
        /// </summary>
        public void Create()
        {
            // Don't run ThrowIfNotCreatedOrDeleted as this is Create
            ThrowIfCheckVersionFail(ServerVersions.v11_2);
            // The object is sent with whatever Name, Description, OriginalFileName and Content the
            // constructor put into the property bag.
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Updates the current instance of the AudioMessage on VMS.
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Deletes the current instance of the AudioMessage on VMS.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Gets the content of the current AudioMessage.
        /// </summary>
        /// <returns>The content as byte array.</returns>
        public byte[] GetContent()
        {
            ThrowIfNotCreatedOrDeleted();
            var args = new VmoPropertyCollection();
            args.Add("Id", InternalId);

            // Content is not one of the cached properties, so each call fetches it again with a
            // separate server command.
            var response = Repositories.ServerCommunication.Execute("GetAudioMessageContent", args);

            // The method reads only the first element of the response and decodes its Base64
            // Content back into bytes.
            return Convert.FromBase64String(response[0].Properties.GetPropertyValue<string>("Content"));
        }

        /// <summary>
        /// Sets the content on the current AudioMessage.
        /// </summary>
        /// <param name="originalFileName">The original name of the audio message file.</param>
        /// <param name="content">The content as byte array.</param>
        public void SetContent(string originalFileName, byte[] content)
        {
            // A null content makes Convert.ToBase64String throw before any request is sent.
            ThrowIfNotCreatedOrDeleted();
            var args = new VmoPropertyCollection();
            args.Add("Id", InternalId);
            args.Add("OriginalFileName", originalFileName);
            args.Add("Content", Convert.ToBase64String(content));

            // The content is sent straight away through a server command, not through Update.
            // Update is not needed after this call.
            Repositories.ServerCommunication.Execute("SetAudioMessageContent", args);
            // Only the local OriginalFileName is changed, after the server call succeeds.
            // LastModified stays as it was until Refresh.
            SetPropertyValue("OriginalFileName", originalFileName);
        }

        /// <summary>
        /// Gets a boolean value indicating if custom properties are supported.
        /// </summary>
        public override bool IsCustomPropertiesSupported => false;
    }

    /// <summary>
    /// A collection of <see cref="AudioMessage"/> instances.
    /// </summary>
    public class AudioMessageCollection : VmoObjectGuidBasedCollection<AudioMessage>
    {
        /// <summary>
        /// loadMethod supplies the members when the collection loads. If isInitialized is false,
        /// loading is left until later.
        /// </summary>
        internal AudioMessageCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
}
