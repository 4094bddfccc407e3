/*
 * Read-only client-side ViewLayout entity: its name, description, XML definition and timestamps
 * come from the inherited property collection, have no setters and offer no create, update or
 * delete. The one write is UpdateCustomProperties, which sends only the dirty custom properties to
 * the server. ViewLayoutCollection wraps a load delegate for a list of layouts.
 */
using System;
#pragma warning disable 1591

namespace VideoOS.Management.VmoClient
{
	/// <summary>
	/// Revision 814, Version 23.2, MeltaLio, Generated 2022-03-23 01:12:19Z
	/// 
	/// View Layout
	/// </summary>
	[VideoOS.Management.Common.EntityName("ViewLayout")]
	public class ViewLayout : VmoObjectGuidBased
	{
		internal ViewLayout(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
			: base(internalId, objectProperties, relations, repositories, isInitialized) { }
		/// <summary>
		/// Name of the view layout
		/// </summary>

		public string Name { get { return GetPropertyValue<string>("Name"); } }
		/// <summary>
		/// Description of the view layout
		/// </summary>

		public string Description { get { return GetPropertyValue<string>("Description"); } }
		/// <summary>
		/// XML definition of the view layout
		/// </summary>

		public string DefinitionXml { get { return GetPropertyValue<string>("DefinitionXml"); } }
		/// <summary>
		/// Date/time of creation
		/// </summary>

		public DateTime CreatedDate { get { return GetPropertyValue<DateTime>("CreatedDate"); } }
		/// <summary>
		/// Date/time of last modification
		/// </summary>

		public DateTime LastModified { get { return GetPropertyValue<DateTime>("LastModified"); } }
		/// <summary>
		/// Update all properties. Can be long running operation.
		/// </summary>
		public void UpdateCustomProperties()
		{
			// Order matters: the dirty array is taken from the current custom property collection
			// before CreateCustomPropertyCollection is called.
			Repositories.ServerCommunication.SaveCustomProperties(InternalId, CustomProperties.DirtyCustomPropertyArray());
			CreateCustomPropertyCollection();
		}
	}
	public class ViewLayoutCollection : VmoObjectGuidBasedCollection<ViewLayout>
	{
		internal ViewLayoutCollection(LoadMethod loadViewLayouts, VmoObject parent, bool isInitialized)
			: base(loadViewLayouts.Invoke, parent, isInitialized) { }
	}
}
#pragma warning restore 1591
