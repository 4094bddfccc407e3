/*
 * Holds one sound entry's Guid and name as a WCF data contract, serialized through the virtual Id
 * and Name properties. SoundDataItem derives from it and adds the sound XML.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi object holder for basic sound configuration items.
	/// </summary>
	[DataContract(Name = "SoundConfigurationItem", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class SoundConfigurationItem : IExtensibleDataObject
	{
		/// <summary>
		/// Protected so SoundDataItem's constructors can assign these fields directly, without
		/// going through the virtual setters.
		/// </summary>
		protected Guid _id;
		protected string _name;

		/// <summary>Sound entry unique Guid.</summary>
		[DataMember]
		public virtual Guid Id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>Sound entry name.</summary>
		[DataMember]
		public virtual string Name
		{
			get { return _name; }
			set { _name = value; }
		}

        // inherited from IExtensibleDataObject
        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        /// <summary>
        /// Keeps members the serializer does not recognize, so they survive a
        /// deserialize-then-serialize round trip.
        /// </summary>
        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        public SoundConfigurationItem()
        {
        }

        public SoundConfigurationItem(Guid id, string name)
        {
            this._id = id;
            this._name = name;
        }

		/// <summary>
		/// Copies Id and Name through the source's virtual getters but does not copy ExtensionData.
		/// A null argument throws NullReferenceException.
		/// </summary>
		public SoundConfigurationItem(SoundConfigurationItem soundConfigurationItem)
        {
			this._id = soundConfigurationItem.Id;
			this._name = soundConfigurationItem.Name;
		}
	}
}
