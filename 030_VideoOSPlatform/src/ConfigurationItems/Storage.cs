/*
 * Wraps one storage configuration item and exposes its values and server operations through the
 * shared Wrapper. Property getters read raw strings from the wrapper and parse them into typed
 * values, using a fixed fallback when parsing fails. Setters write invariant-culture strings back
 * and set IsDirty, so the change is recorded only in the wrapper. Every operation starts with
 * Wrapper.ExecuteMethod(name), which returns a wrapper holding that method's inputs. Overloads
 * that take arguments fill those inputs and call ExecuteMethod on that wrapper to run the
 * operation. Parameterless overloads return a typed task around the input wrapper, so the caller
 * can set inputs and execute later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Items of type 'Storage' are the internal representation of an configration item.
    /// <seealso cref="IConfigurationItem"/> for full list of available methods.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Storage : IConfigurationItem
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="Storage"/> class.
        /// </summary>
        /// <param name="serverId">Essential information about <see cref="ServerId"/>.</param>
        /// <param name="storage">An internal representation of an configuration item.</param>
		public Storage(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem storage)
            : base(serverId, storage)
        { }

        /// <summary>
        /// Constructs a new instance of the <see cref="Storage"/> class.
        /// </summary>
        /// <param name="serverId">Essential information about <see cref="ServerId"/>.</param>
        /// <param name="path">Specifies the concrete path where the item resides in the hierarchy of available items.</param>
		public Storage(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructs a new instance of the <see cref="Storage"/> class.
        /// </summary>
        /// <param name="fqid">Fully qualified identifier. See FQID for more information</param>
		public Storage(FQID fqid) : base(fqid)
        { }

        #region properties get

        /// <summary>
        /// Retrieves the Archive Storage folders in the storage configuration node
        /// </summary>
        public ArchiveStorageFolder ArchiveStorageFolder
        {
            // Looks up the child folder on every read rather than caching it, so each access makes
            // a new ArchiveStorageFolder over the current children.
            get
            {
                ConfigurationItem[] allChildren = Wrapper.Children();
                foreach (ConfigurationItem singleChild in allChildren)
                {
                    // Only the first child whose ItemType matches is returned; any further
                    // matching children are ignored.
                    if (singleChild.ItemType == "ArchiveStorageFolder")
                    {
                        return new ArchiveStorageFolder(ServerId, singleChild);
                    }
                }
                // Null means no matching child was found, so callers must check before using the
                // folder.
                return null;
            }
        }

        #endregion

        #region properties get

        /// <summary>
        /// Gets an Id for the storage configuration.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                // Passed through as the wrapper's raw string, with no parsing or validation.
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// Gets the Disk Path for the storage configuration
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DiskPath
        {
            get
            {
                return Wrapper.GetPropertyValue("DiskPath");
            }
        }

        /// <summary>
        /// Gets the Storage Created Date for the storage configuration
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
            get
            {
                DateTime time;
                // TryParse uses the current culture, and text that does not parse yields
                // DateTime.MinValue. MinValue therefore means the date is unknown rather than a
                // real creation date.
                return DateTime.TryParse(Wrapper.GetPropertyValue("CreatedDate"), out time) ? time : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the Storage Last Modified Date for the storage configuration
        /// </summary>
	    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime time;
                // Same fallback as CreatedDate: unparsable text gives DateTime.MinValue instead of
                // throwing.
                return DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out time) ? time : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets or sets the Storage Retain Minutes for the storage configuration
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RetainMinutes
        {
            get
            {
                // The value arrives as text and is parsed here on every read; nothing is cached.
                string value = Wrapper.GetPropertyValue("RetainMinutes");
                int val = 0;
                // For example, "1440" returns 1440 and "abc" returns 0, so a result of 0 can mean
                // either a stored zero or an unreadable value.
                if (int.TryParse(value, out val))
                {
                    return val;
                }
                return 0;
            }
            set
            {
                // Invariant culture gives plain digits without group separators, for example 10080
                // becomes "10080", which int.TryParse in the getter reads back unchanged.
                Wrapper.SetPropertyValue("RetainMinutes", value.ToString(CultureInfo.InvariantCulture));
                // IsDirty marks the item as changed after the new value has been written into the
                // wrapper.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the Storage Max Size (in megabytes) for the storage configuration
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int MaxSize
        {
            get
            {
                // Parsed the same way as RetainMinutes; the unit is megabytes, as the summary
                // states.
                string value = Wrapper.GetPropertyValue("MaxSize");
                int val = 0;
                // For example, "500000" returns 500000, while an empty or non-numeric value
                // returns 0.
                if (int.TryParse(value, out val))
                {
                    return val;
                }
                return 0;
            }
            set
            {
                // For example, 2048 is stored as "2048" regardless of the thread culture, so it
                // parses back the same way.
                Wrapper.SetPropertyValue("MaxSize", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }


        /// <summary>
        /// Gets the Storage IsDefault flag for the storage configuration
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool IsDefault
        {
            get
            {
                // Read-only here; SetStorageAsDefault is the operation that targets this flag on
                // the server.
                string value = Wrapper.GetPropertyValue("IsDefault");
                bool val = false;
                // bool.TryParse accepts "true" or "false" in any letter case, surrounded by
                // whitespace; anything else, such as "1", yields false.
                if (bool.TryParse(value, out val))
                {
                    return val;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the Storage Signing flag for the storage configuration
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool Signing
        {
            get
            {
                string value = Wrapper.GetPropertyValue("Signing");
                bool val = false;
                if (bool.TryParse(value, out val))
                {
                    return val;
                }
                return false;
            }
            set
            {
                // bool.ToString writes "True" or "False", which the getter's bool.TryParse reads
                // back.
                Wrapper.SetPropertyValue("Signing", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Returns Encryption Method possible values
        /// </summary>
        public Dictionary<string, string> EncryptionMethodValues
        {
            // Fetched from the wrapper on every read; it lists the values the wrapper reports for
            // the EncryptionMethod property.
            get { return Wrapper.GetEnumValues("EncryptionMethod"); }
        }

	    /// <summary>
        /// Gets the Storage Encryption Method for the storage configuration
        /// </summary>
	    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
	    public string EncryptionMethod
	    {
		    // There is no setter; the method changes only through the EnableEncryption,
		    // ChangeEncryptionMethod and DisableEncryption operations.
		    get { return Wrapper.GetPropertyValue("EncryptionMethod"); }
	    }

		#endregion


		#region methods

		/// <summary>
		/// Returns devices currently has recording on the storage configuration.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ClassCollectionServerTask GetDevicesUsingStorage()
        {
            // Only ArgumentException is caught; any other exception from the wrapper reaches the
            // caller.
            try
            {
                ConfigurationApiItemWrapper wr;
                // The first call prepares the method and returns its input wrapper; this operation
                // has no inputs to fill.
                wr = Wrapper.ExecuteMethod("GetDevicesUsingStorage");

                // The second call runs the operation. Its result is wrapped in a
                // ClassCollectionServerTask instead of a plain ServerTask.
                return new ClassCollectionServerTask(wr.ExecuteMethod("GetDevicesUsingStorage"));
            }
            catch (ArgumentException ax)
            {
				// On an ArgumentException the message is logged under the "Storage" source and the
				// method falls through to return null.
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'GetDevicesUsingStorage':" + ax.Message);
            }
            // Callers must handle null, which signals that the call failed with an
            // ArgumentException.
            return null;
        }

		/// <summary>
		/// Gets the storage utilization data, last modified date and disk space information from disk.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask ReadStorageInformation()
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                // Like GetDevicesUsingStorage, this operation needs no inputs, so it is executed
                // immediately after it is prepared.
                wr = Wrapper.ExecuteMethod("ReadStorageInformation");

                return new ServerTask(wr.ExecuteMethod("ReadStorageInformation"));
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'ReadStorageInformation':" + ax.Message);
            }
            return null;
        }

		/// <summary>
		/// Takes no inputs. The prepared wrapper is executed right away and the result is returned
		/// as a ServerTask, or null if an ArgumentException was caught.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask SetStorageAsDefault()
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("SetStorageAsDefault");

                return new ServerTask(wr.ExecuteMethod("SetStorageAsDefault"));
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'SetStorageAsDefault':" + ax.Message);
            }
            return null;
        }

        /// <summary>
        /// Accepts the password as a SecureString. Both inputs must be set on the prepared wrapper
        /// before the second ExecuteMethod call, because that call runs the operation with whatever
        /// the wrapper holds.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask EnableEncryption(SecureString password, string encryptionMethod)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("EnableEncryption");

				// This calls the SetProperty overload that takes a SecureString, matching the
				// Password input that the string overload below also fills.
				wr.SetProperty("Password", password);
                wr.SetProperty("EncryptionMethod", encryptionMethod);

                // Executing on wr, the prepared input wrapper, rather than on Wrapper is what
                // carries Password and EncryptionMethod to the operation.
                return new ServerTask(wr.ExecuteMethod("EnableEncryption"));
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'EnableEncryption':" + ax.Message);
            }
            return null;
        }

        /// <remarks>Use this method if you want to set properties first and then execute it.</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public EnableEncryptionServerTask EnableEncryption()
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                // Only the preparation step runs here; nothing is executed yet.
                wr = Wrapper.ExecuteMethod("EnableEncryption");
                // The returned task exposes Password, SecurePassword and EncryptionMethod over
                // this same wrapper. Its Execute method calls ExecuteMethod("EnableEncryption"),
                // completing the second step.
                EnableEncryptionServerTask singleResult = new EnableEncryptionServerTask(wr);
                return singleResult;
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'EnableEncryption':" + ax.Message);
            }
            return null;
        }

		/// <summary>
		/// Sets the single DiskPath input, then runs the operation in the same call.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask MoveRecordingStorage(string diskPath)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("MoveRecordingStorage");

                // The input is named DiskPath, the same name the read-only DiskPath property of
                // this item reads.
                wr.SetProperty("DiskPath", diskPath);

                return new ServerTask(wr.ExecuteMethod("MoveRecordingStorage"));
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'MoveRecordingStorage':" + ax.Message);
            }
            return null;
        }

		/// <remarks>Use this method if you want to set properties first and then execute it.</remarks>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public MoveRecordingStorageServerTask MoveRecordingStorage()
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("MoveRecordingStorage");
                // The caller sets DiskPath on the returned task before executing it.
                MoveRecordingStorageServerTask singleResult = new MoveRecordingStorageServerTask(wr);
                return singleResult;
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'MoveRecordingStorage':" + ax.Message);
            }
            return null;
        }

		/// <summary>
		/// The argument order here is encryption method first, then password, which is the reverse
		/// of EnableEncryption. The inputs are set by name, so only the argument positions differ.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask ChangeEncryptionMethod(string encryptionMethod, SecureString password)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("ChangeEncryptionMethod");

                wr.SetProperty("EncryptionMethod", encryptionMethod);
                // The password is passed as a SecureString, as in EnableEncryption and
                // DisableEncryption.
                wr.SetProperty("Password", password);

                return new ServerTask(wr.ExecuteMethod("ChangeEncryptionMethod"));
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'ChangeEncryptionMethod':" + ax.Message);
            }
            return null;
        }

		/// <remarks>Use this method if you want to set properties first and then execute it.</remarks>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ChangeEncryptionMethodServerTask ChangeEncryptionMethod()
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("ChangeEncryptionMethod");
                // Returns the prepared wrapper as a typed task, so EncryptionMethod and Password
                // can be set before execution.
                ChangeEncryptionMethodServerTask singleResult = new ChangeEncryptionMethodServerTask(wr);
                return singleResult;
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'ChangeEncryptionMethod':" + ax.Message);
            }
            return null;
        }

		/// <summary>
		/// Sends only the password; the result of the check comes back as a ServerTask.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask ValidateStorageEncryptionPassword(SecureString password)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("ValidateStorageEncryptionPassword");

                wr.SetProperty("Password", password);

                return new ServerTask(wr.ExecuteMethod("ValidateStorageEncryptionPassword"));
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'ValidateStorageEncryptionPassword':" + ax.Message);
            }
            return null;
        }

		/// <remarks>Use this method if you want to set properties first and then execute it.</remarks>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ValidateStorageEncryptionPasswordServerTask ValidateStorageEncryptionPassword()
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("ValidateStorageEncryptionPassword");
                // Deferred form: the caller fills in the password on the returned task and
                // executes it later.
                ValidateStorageEncryptionPasswordServerTask singleResult = new ValidateStorageEncryptionPasswordServerTask(wr);
                return singleResult;
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'ValidateStorageEncryptionPassword':" + ax.Message);
            }
            return null;
        }

		/// <summary>
		/// Takes only the password as input; the EncryptionMethod input is not set for this
		/// operation.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask DisableEncryption(SecureString password)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("DisableEncryption");

                // Set on the prepared wrapper before execution; if it were left unset, the
                // operation would run with whatever default the wrapper holds.
                wr.SetProperty("Password", password);

                return new ServerTask(wr.ExecuteMethod("DisableEncryption"));
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'DisableEncryption':" + ax.Message);
            }
            return null;
        }

		/// <remarks>Use this method if you want to set properties first and then execute it.</remarks>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public DisableEncryptionServerTask DisableEncryption()
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("DisableEncryption");
                // As with the other parameterless overloads, this returns null instead of a task
                // if preparation throws an ArgumentException.
                DisableEncryptionServerTask singleResult = new DisableEncryptionServerTask(wr);
                return singleResult;
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'DisableEncryption':" + ax.Message);
            }
            return null;
        }

		/// <summary>
		/// Both passwords are plain strings here, and the inputs are set under the names
		/// "oldPassword" and "newPassword" exactly as written.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask ChangePasswordStorageEncryption(string oldPassword, string newPassword)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("ChangePasswordStorageEncryption");

                // These input names start with a lowercase letter, unlike "Password" in the other
                // operations; they must match the names the prepared wrapper uses.
                wr.SetProperty("oldPassword", oldPassword);
                wr.SetProperty("newPassword", newPassword);

                return new ServerTask(wr.ExecuteMethod("ChangePasswordStorageEncryption"));
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'ChangePasswordStorageEncryption':" + ax.Message);
            }
            return null;
        }

		/// <remarks>Use this method if you want to set properties first and then execute it.</remarks>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ChangePasswordStorageEncryptionServerTask ChangePasswordStorageEncryption()
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("ChangePasswordStorageEncryption");
                // Wraps the prepared inputs so that oldPassword and newPassword can be assigned
                // before the operation is executed.
                ChangePasswordStorageEncryptionServerTask singleResult = new ChangePasswordStorageEncryptionServerTask(wr);
                return singleResult;
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'ChangePasswordStorageEncryption':" + ax.Message);
            }
            return null;
        }

		/// <summary>
		/// A string overload of EnableEncryption that fills the same two inputs in the same order
		/// as the SecureString overload. The overload is chosen from the argument's static type,
		/// and a bare null literal for the password is ambiguous between the two and does not
		/// compile.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask EnableEncryption(string password, string encryptionMethod)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("EnableEncryption");

                // This calls the string SetProperty overload for the same Password input that
                // EnableEncryptionServerTask.Password writes.
                wr.SetProperty("Password", password);
                wr.SetProperty("EncryptionMethod", encryptionMethod);

                return new ServerTask(wr.ExecuteMethod("EnableEncryption"));
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "Storage", "Unable to call method 'EnableEncryption':" + ax.Message);
            }
            return null;
        }
        #endregion
    }
}
