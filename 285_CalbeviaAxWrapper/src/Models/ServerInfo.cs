/*
 * Holds a server's connection settings, serializable through data-contract attributes and
 * Json.NET. ToJson and PopulateJson handle round trips, and the explicit IServerInfo members give
 * COM string ids. Uri, IsCorporate and IsEnterprise are derived from Url and ServerType on each
 * read and are not written to JSON.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Calbevia.AxWrapper.Extensions;
using Newtonsoft.Json;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// Where and how to log in to a Calbevia MeltaLio server: its URL, host and port, the kind of
	/// server and the credentials.
	/// </summary>
	[ComVisible(true)]
	[Guid("5b1d0b3e-4f6a-4c55-9a1e-0c8f2e6d7a41")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IServerInfo))]
	[DataContract]
	public class ServerInfo : IServerInfo
	{
		public ServerInfo()
			: this(VideoOS.Platform.Kind.Server)
		{
		}

		/// <summary>
		/// Subclasses pass their own kind here. Kind has only a protected setter, so the
		/// constructor path fixes it.
		/// </summary>
		protected ServerInfo(Guid kind)
		{
			Kind = kind;
		}

		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public String Name { get; set; }

		[DataMember]
		public Guid Kind { get; protected set; }

		[DataMember]
		public String HostName { get; set; }

		[DataMember]
		public Int32 Port { get; set; }

		[DataMember]
		public ServerType ServerType { get; set; }

		[DataMember]
		public AuthenticationMode AuthenticationMode { get; set; }

		[DataMember]
		public String Username { get; set; }

		[DataMember]
		public String Password { get; set; }

		[DataMember]
		public Boolean SecureConnection { get; set; }

		[DataMember]
		public String Url { get; set; }

		/// <summary>
		/// The absolute address in <see cref="Url"/>; null while there is none.
		/// </summary>
		[JsonIgnore]
		public Uri Uri
		{
			get
			{
				Uri uri;
				// A null, empty or relative Url gives null rather than an exception.
				return Uri.TryCreate(Url, UriKind.Absolute, out uri) ? uri : null;
			}
		}

		[JsonIgnore]
		public Boolean IsCorporate
		{
			get { return ServerType.HasFlag(ServerType.Corporate); }
		}

		[JsonIgnore]
		public Boolean IsEnterprise
		{
			get { return ServerType.HasFlag(ServerType.Enterprise); }
		}

		public ServerInfo Clone()
		{
			return (ServerInfo) MemberwiseClone();
		}

		public string ToJson()
		{
			return this.ToJsonString();
		}

		public void PopulateJson(string json)
		{
			// PopulateObject overwrites only the properties named in the JSON and leaves the
			// others as they were.
			JsonConvert.PopulateObject(json, this);
		}

		public override string ToString()
		{
			// HostName is used only while Url is null; an empty Url is still printed as it is.
			return String.Format("{0} ({1}, {2})", Name, Url ?? HostName, ServerType);
		}

		#region IServerInfo Members

		string IServerInfo.Id
		{
			get { return GuidHelper.ToString(Id); }
			// The COM string is parsed back into the Guid Id through GuidHelper.
			set { Id = GuidHelper.FromString(value); }
		}

		string IServerInfo.Kind
		{
			get { return GuidHelper.ToString(Kind); }
		}

		IServerInfo IServerInfo.Clone()
		{
			return Clone();
		}

		#endregion IServerInfo Members
	}
}
