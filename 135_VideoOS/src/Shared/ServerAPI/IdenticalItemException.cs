using System;
using System.Globalization;
using System.Text;
using VideoOS.Common.CommandApi;
using VideoOS.Shared.Properties;

namespace VideoOS.Shared.ServerAPI
{
	/// <summary>
	/// Exception that occurs when trying to add the same device address with the same UserName, password and port.
	/// </summary>
	public class IdenticalItemException : Exception
	{
		#region Private fields
		/// <summary>
		/// Kept only for callers to read back; the message and the captured item details never
		/// depend on it.
		/// </summary>
		private readonly Type _identicalType;
		#endregion

		#region Properties
		/// <summary>
		/// The data type that cannot be added.
		/// </summary>
		/// <value>The type of the identical.</value>
		public Type IdenticalType
		{
			get { return _identicalType; }
		}

		/// <summary>
		/// Gets a message that describes the current exception.
		/// </summary>
		/// <returns>The read only error message string.</returns>
		public override string Message
		{
			get
			{
				// The existing item's block comes first, then the identical item's, separated by
				// one extra newline; each block ends in its own newline.
				return string.Format(CultureInfo.CurrentCulture,
			 	"{0}{1}{2}",
				CreateMessagePartFromItem(ExistingItem),
				Environment.NewLine,
				CreateMessagePartFromItem(IdenticalItem));
			}
		}

		/// <summary>
		/// The current state of an already added item in the server.
		/// </summary>
		/// <value>The existing item.</value>
		public IdenticalInfo ExistingItem { get; private set; }

		/// <summary>
		/// The partial state of an identical item. This item is not added to the server yet.
		/// </summary>
		/// <value>The identical item.</value>
		public IdenticalInfo IdenticalItem { get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Every public constructor chains here, so the type is set before any item details are
		/// captured.
		/// </summary>
		private IdenticalItemException(Type identicalType)
		{
			_identicalType = identicalType;
		}

		/// <summary>
		/// Creates a new instance of <see cref="IdenticalItemException"/> class.
		/// </summary>
		/// <param name="identicalType">The type of the identical item.</param>
		/// <param name="existingDevice">The already existing device.</param>
		/// <param name="identicalDevice">The identical device.</param>
		/// <exception cref="ArgumentException"><paramref name="identicalType"/> is not a member of a supported type of exception</exception>
		public IdenticalItemException(Type identicalType, Device existingDevice, Device identicalDevice)
			: this(identicalType)
		{
			// A null device or a null device in one of the pair throws NullReferenceException
			// here, since its Id and Name are read directly.
			ExistingItem = new IdenticalInfo();
			ExistingItem.Item = CreateItemInfo(existingDevice.DeviceId, existingDevice.Name);
			ExistingItem.Recorder = CreateRecorderItemInfo(existingDevice.Recorder);
			ExistingItem.Server = CreateServerItemInfo(existingDevice);

			IdenticalItem = new IdenticalInfo();
			IdenticalItem.Item = CreateItemInfo(identicalDevice.DeviceId, identicalDevice.Name);
			IdenticalItem.Recorder = CreateRecorderItemInfo(identicalDevice.Recorder);
			IdenticalItem.Server = CreateServerItemInfo(identicalDevice);
		}


		/// <summary>
		/// Creates a new instance of <see cref="IdenticalItemException"/> class.
		/// </summary>
		/// <param name="identicalType">The type of the identical item.</param>
		/// <param name="existing">The already existing hardware.</param>
		/// <param name="identical">The identical hardware.</param>
		/// <exception cref="ArgumentException"><paramref name="identicalType"/> is not a member of a supported type of exception</exception>
		public IdenticalItemException(Type identicalType, Hardware existing, Hardware identical)
			: this(identicalType)
		{
			ExistingItem = new IdenticalInfo();
			ExistingItem.Item = CreateItemInfo(existing.HardwareId, existing.Name);
			ExistingItem.Recorder = CreateRecorderItemInfo(existing.Recorder);
			ExistingItem.Server = CreateServerItemInfo(existing);

			IdenticalItem = new IdenticalInfo();
			IdenticalItem.Item = CreateItemInfo(identical.HardwareId, identical.Name);
			IdenticalItem.Recorder = CreateRecorderItemInfo(identical.Recorder);
			IdenticalItem.Server = CreateServerItemInfo(identical);
		}

		/// <summary>
		/// Creates a new instance of <see cref="IdenticalItemException"/> class.
		/// </summary>
		/// <param name="identicalType">The type of the identical item.</param>
		/// <param name="existing">The already existing server.</param>
		/// <param name="identical">The identical server.</param>
		/// <exception cref="ArgumentException"><paramref name="identicalType"/> is not a member of a supported type of exception</exception>
		public IdenticalItemException(Type identicalType, IServerInfo existing, IServerInfo identical)
			: this(identicalType)
		{
			// Servers carry no item or recorder part, so the message shows only the server lines.
			ExistingItem = new IdenticalInfo();
			ExistingItem.Server = CreateServerItemInfo(existing);

			IdenticalItem = new IdenticalInfo();
			IdenticalItem.Server = CreateServerItemInfo(identical);
		}

		/// <summary>
		/// Creates a new instance of <see cref="IdenticalItemException"/> class.
		/// </summary>
		/// <param name="identicalType">The type of the identical item.</param>
		/// <param name="existing">The already existing license.</param>
		/// <param name="identical">The identical license.</param>
		/// <exception cref="ArgumentException"><paramref name="identicalType"/> is not a member of a supported type of exception</exception>
		public IdenticalItemException(Type identicalType, License existing, License identical)
			: this(identicalType)
		{
			ExistingItem = new IdenticalInfo();
			// The licence Data string is shown in the name slot of the message.
			ExistingItem.Item = CreateItemInfo(existing.LicenseId, existing.Data);
			ExistingItem.Server = CreateServerItemInfo(existing);

			IdenticalItem = new IdenticalInfo();
			IdenticalItem.Item = CreateItemInfo(identical.LicenseId, identical.Data);
			IdenticalItem.Server = CreateServerItemInfo(identical);
		}

		/// <summary>
		/// Creates a new instance of <see cref="IdenticalItemException"/> class.
		/// </summary>
		/// <param name="identicalType">The type of the identical item.</param>
		/// <param name="existing">The already existing event type.</param>
		/// <param name="identical">The identical event type.</param>
		/// <exception cref="ArgumentException"><paramref name="identicalType"/> is not a member of a supported type of exception</exception>
		public IdenticalItemException(Type identicalType, EventType existing, EventType identical)
			: this(identicalType)
		{
			ExistingItem = new IdenticalInfo();
			ExistingItem.Item = CreateItemInfo(existing.EventTypeId, existing.Name);
			ExistingItem.Server = CreateServerItemInfo(existing);

			IdenticalItem = new IdenticalInfo();
			IdenticalItem.Item = CreateItemInfo(identical.EventTypeId, identical.Name);
			IdenticalItem.Server = CreateServerItemInfo(identical);
		}

		/// <summary>
		/// Creates a new instance of <see cref="IdenticalItemException"/> class.
		/// </summary>
		/// <param name="identicalType">The type of the identical item.</param>
		/// <param name="existing">The already existing recorder.</param>
		/// <param name="identical">The identical recorder.</param>
		/// <exception cref="ArgumentException"><paramref name="identicalType"/> is not a member of a supported type of exception</exception>
		public IdenticalItemException(Type identicalType, Recorder existing, Recorder identical)
			: this(identicalType)
		{
			// Recorders have no item part, so only recorder and server lines appear.
			ExistingItem = new IdenticalInfo();
			ExistingItem.Recorder = CreateRecorderItemInfo(existing);
			ExistingItem.Server = CreateServerItemInfo(existing);

			IdenticalItem = new IdenticalInfo();
			IdenticalItem.Recorder = CreateRecorderItemInfo(identical);
			IdenticalItem.Server = CreateServerItemInfo(identical);
		}
		#endregion

		#region Private methods
		private static ItemInfo CreateItemInfo(Guid id, string name)
		{
			ItemInfo itemInfo = new ItemInfo();
			itemInfo.Id = id;
			itemInfo.Name = name;
			return itemInfo;
		}

		/// <summary>
		/// A null item gives a null server part, which the message then skips; the server lookup
		/// goes through the item's own server configuration by its server id.
		/// </summary>
		private static ItemInfo CreateServerItemInfo(ConfigurationItem configurationitem)
		{
            ItemInfo serverInfo = null;
            if (configurationitem != null)
            {
                var server = configurationitem.ServerConfig.GetServerInfo(configurationitem.ServerId);
                return CreateServerItemInfo(server);
            }
			return serverInfo;
		}

		private static ItemInfo CreateServerItemInfo(IServerInfo serverInfo)
		{
			ItemInfo server = null;
			if (serverInfo != null)
			{
				server = CreateItemInfo(serverInfo.Id, string.Format(CultureInfo.CurrentCulture, "{0} ({1})", serverInfo.Name, serverInfo.Uri));
			}
			return server;
		}

		private static ItemInfo CreateRecorderItemInfo(Recorder recorder)
		{
			ItemInfo recorderInfo = null;
			if (recorder != null)
			{
				recorderInfo = CreateItemInfo(recorder.RecorderId, string.Format(CultureInfo.CurrentCulture, "{0} ({1})", recorder.Name, recorder.WebServerUri));
			}
			return recorderInfo;
		}

		/// <summary>
		/// Null input yields an empty string, so a missing side adds nothing but the separating
		/// newline.
		/// </summary>
		private static string CreateMessagePartFromItem(IdenticalInfo input)
		{
			var sb = new StringBuilder();
			if (input != null)
			{
				// All three labels are padded to one width so the values line up in a column.
				int maxLenght = GetMaxLength(Resources.IdenticalItemName, Resources.IdenticalServer, Resources.IdenticalRecorder);
				// Five spaces past the longest label; e.g. labels of 4, 6 and 8 characters pad
				// every key to 13, leaving room for the added colon.
				maxLenght = maxLenght + 5;

				ItemInfo item = input.Item;
				if (item != null)
				{
					// The item line shows "Name (Id)" so two items with the same name stay
					// distinguishable.
					var key = Resources.IdenticalItemName;
					var value = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", item.Name, item.Id);
					sb.Append(CreateWellFormattedString(key, value, maxLenght));
				}

				ItemInfo recorder = input.Recorder;
				if (recorder != null)
				{
					var key = Resources.IdenticalRecorder;
					var value = recorder.Name;
					sb.Append(CreateWellFormattedString(key, value, maxLenght));
				}

				ItemInfo server = input.Server;
				if (server != null)
				{
					var key = Resources.IdenticalServer;
					var value = server.Name;
					sb.Append(CreateWellFormattedString(key, value, maxLenght));
				}
			}

			return sb.ToString();
		}

		private static string CreateWellFormattedString(String key, String value, int maxKeyLenght)
		{
			key = key = key + ":";
			// PadRight never truncates, so a key longer than the width is printed whole with no
			// gap.
			return string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", key.PadRight(maxKeyLenght), value, Environment.NewLine);
		}

		private static int GetMaxLength(String p1, String p2, String p3)
		{
			return Math.Max(p1.Length, Math.Max(p2.Length, p3.Length));
		}
		#endregion

	}

	/// <summary>
	/// Private Exception only used internally to determine if an APIGatewayException is thrown because of a known condition, and can then be ignored.
	/// </summary>
	[Serializable]
	public class IgnorableAPIGatewayException : CommandAPIException
	{
		public IgnorableAPIGatewayException() { }
		public IgnorableAPIGatewayException(string message) : base(message) { }
		public IgnorableAPIGatewayException(string message, Exception inner) : base(message, inner) { }
	}
}
