using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi object holder for sound data item.
	/// </summary>
	[DataContract(Name = "SoundDataItem", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class SoundDataItem : SoundConfigurationItem
	{
		/// <summary>
		/// Holds the Base64UrlSafe encoded XML text as received, not decoded.
		/// </summary>
		protected string _soundXML;  // Base64UrlSafe

		/// <summary>Sound entry as XML and encoded as Base64UrlSafe.</summary>
		[DataMember]
		public virtual string SoundXML
		{
			get { return _soundXML; }
			set { _soundXML = value; }
		}

		public SoundDataItem()
		{
		}

		/// <summary>
		/// Sets the inherited fields directly after the base parameterless constructor has run.
		/// </summary>
		public SoundDataItem(Guid id, string name, string soundXML) 
		{
			this._id = id;
			this._name = name;
			this._soundXML = soundXML;
		}

		/// <summary>
		/// Copies Id, Name and SoundXML but not ExtensionData. A null argument throws
		/// NullReferenceException.
		/// </summary>
		public SoundDataItem(SoundDataItem soundData)
		{
			this._id = soundData.Id;
			this._name = soundData.Name;
			this._soundXML = soundData.SoundXML;
		}
	}
}
