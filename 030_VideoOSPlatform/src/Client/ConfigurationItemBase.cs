using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Platform.Client
{
	/// <summary> 
	/// Base class for Configuration Items like Cameras, Hardware and Microphones
	/// </summary>
	public abstract class ConfigurationItemBase: PropertyClass
	{
		/// <summary>
		/// Unique GUID to identify configuration items.
		/// </summary>
		protected Guid	_Id;

        /// <summary>
        /// Adds nothing to the base behaviour; it is kept as an override point for derived items.
        /// </summary>
        internal override bool Update(XmlNode xmlNode, List<Guid> idUpdateForChanges, bool force)
        {
            return base.Update(xmlNode, idUpdateForChanges, force);
        }

		/// <summary>
		/// Event handler for the 'PropertyChangedEvent'
		/// </summary>
		public event System.EventHandler PropertyChangedEvent;

		/// <summary>
		/// Procedure for sending an 'PropertyChangedEvent'.
		/// </summary>
        protected virtual void SaveProperties()
        {
            // Saving only raises PropertyChangedEvent; derived classes that override it must call
            // base for listeners to be notified.
            if (PropertyChangedEvent != null)
                PropertyChangedEvent(this, new System.EventArgs());
        } 

		/// <summary>
        /// Returns the Id for this element.
		/// </summary>
		public Guid Id
		{
			get { return _Id; }
			internal set { _Id = value; }
		}
        
		/// <summary>
		/// This property is used internally
		/// </summary>
        public virtual string SerializeTypeString
		{
			// Type full name plus assembly short name, in the "Type, Assembly" form accepted by
			// Type.GetType.
			get { return GetType().FullName + ", "+GetType().Assembly.GetName().Name; }
		}
    }
}
