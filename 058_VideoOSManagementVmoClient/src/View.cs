/*
 * Client-side View entity whose named properties are read from and written to the inherited
 * property collection, with server operations delegated to the repositories. The public
 * constructors build a view that does not yet exist on the server under a ViewGroup. They record
 * the group's InternalId as ParentServerGroupId, keep the custom view items and can fix the Id in
 * advance. ViewItems loads its items by parent Id through LoadViewItems, and ViewCollection wraps
 * a load delegate for a list of views.
 */
using System;
#pragma warning disable 1591

namespace VideoOS.Management.VmoClient
{
	/// <summary>
	/// Revision 1, Version 20.1, MeltaLio, Generated 2020-01-22 12:54:20Z
	/// 
	/// View. View contains setup for showing for instance one or more cameras. it also stores PTZ settings, bookmark settings, off screen commands and onscreen buttons.
	/// </summary>
	[VideoOS.Management.Common.EntityName("View")]
	public class View : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
	{
		/// <summary>
		/// Constructor for admin
		/// </summary>
		/// <param name="viewGroup">The ViewGroup to get Id from</param>
		public View(ViewGroup viewGroup, CustomViewItem[] customViewItems)
			: this(viewGroup.Repositories, viewGroup.InternalId, customViewItems) { }

		/// <summary>
		/// Constructor for admin
		/// </summary>
		/// <param name="viewGroup">The ViewGroup to get Id from</param>
		/// <param name="customId">The custom id to assign to the View</param>
		public View(
			ViewGroup viewGroup, Guid customId, CustomViewItem[] customViewItems)
			: this(viewGroup.Repositories, viewGroup.InternalId, customViewItems)
		{
			// The Guid is stored as the Id property, in string form, before Create is called.
			SetPropertyValue("Id", customId.ToString());
		}

		/// <summary>
		/// Starts from an empty internal id and empty property and relation collections, marked
		/// initialized. The parent group id and custom items are its only data until other
		/// properties are set.
		/// </summary>
		internal View(IVmoRepositories repositories, string viewGroupId, CustomViewItem[] customViewItems)
			: this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
		{
			CustomViewItem = customViewItems;
			SetPropertyValue("ParentServerGroupId", viewGroupId);
		}

		internal View(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
			: base(internalId, objectProperties, relations, repositories, isInitialized)
		{
			// The item collection is created with isInitialized false and LoadViewItems as its
			// load method.
			ViewItems = new ViewItemCollection(LoadViewItems, this, false);
		}
		/// <summary>
		/// Name of the view
		/// </summary>

		public string Name { get { return GetPropertyValue<string>("Name"); } set { SetPropertyValue("Name", value); } }
		/// <summary>
		/// Description of the view
		/// </summary>

		public string Description { get { return GetPropertyValue<string>("Description"); } set { SetPropertyValue("Description", value); } }
		/// <summary>
		/// XML definition of the view
		/// </summary>

		public string DefinitionXml { get { return GetPropertyValue<string>("DefinitionXml"); } set { SetPropertyValue("DefinitionXml", value); } }
		/// <summary>
		/// Date/time of creation
		/// </summary>

		public DateTime CreatedDate { get { return GetPropertyValue<DateTime>("CreatedDate"); } set { SetPropertyValue("CreatedDate", value); } }
		/// <summary>
		/// Date/time of last modification
		/// </summary>

		public DateTime LastModified { get { return GetPropertyValue<DateTime>("LastModified"); } set { SetPropertyValue("LastModified", value); } }
		/// <summary>
		/// Viewitems for Customized viewgroup
		/// </summary>
		internal CustomViewItem[] CustomViewItem { get; private set; }
		/// <summary>
		/// Group parent id
		/// </summary>
		internal string ViewGroupId { get { return GetPropertyValue<string>("ParentServerGroupId"); } }
		/// <summary>
		/// MonitorId if the view is a matrix monitor view
		/// </summary>
		internal string MonitorId { get { return GetPropertyValue<string>("MonitorId"); } }
		/// <summary>
		/// VideoWallId if the view is a videowall view
		/// </summary>
		internal string VideoWallId { get { return GetPropertyValue<string>("VideoWallId"); } }
		/// <summary>
		/// Array of Viewitems
		/// </summary>
		public ViewItemCollection ViewItems { get; private set; }
		/// <summary>
		/// Applys the content of an existing View to this View
		/// </summary>
		/// <param name="view">The View to copy its contents from</param>
		public void ApplyView(View view)
		{
			// Only the source view's Id is used. It is passed with this view to ApplyViewToView
			// once this view passes ThrowIfNotCreatedOrDeleted.
			if (view == null)
			{
				throw new ArgumentNullException("view");
			}
			ThrowIfNotCreatedOrDeleted();
			GenericRepositoryFunctions.ApplyViewToView(Repositories, view.Id, this);
		}
		/// <summary>
		/// Clear, Refresh, Delete and Update all run ThrowIfNotCreatedOrDeleted first; Create alone
		/// skips that check.
		/// </summary>
		public void Clear()
		{
			ThrowIfNotCreatedOrDeleted();
			GenericRepositoryFunctions.ClearView(Repositories, this);
		}
		/// <summary>
		/// Refreshes the object's properties from the server.
		/// </summary>
		public void Refresh()
		{
			ThrowIfNotCreatedOrDeleted();
			Repository.RefreshObject(InternalId, false, false);
		}
		/// <summary>
		/// Creates this object on the server.
		/// </summary>
		public void Create()
		{
			GenericRepositoryFunctions.CreateView(Repositories, this);
		}
		/// <summary>
		/// Deletes this object from the server.
		/// </summary>
		public void Delete()
		{
			ThrowIfNotCreatedOrDeleted();
			Repository.DeleteObject(this);
		}
		/// <summary>
		/// Updates the object on the server.
		/// </summary>
		public void Update()
		{
			ThrowIfNotCreatedOrDeleted();
			Repository.UpdateObject(this);
		}
		private ViewItem[] LoadViewItems(bool forced)
		{
			// Items are looked up with this view's Id as parent, and forced is passed straight
			// through to the repository.
			return Repositories.GetObjectsByParentId<View, ViewItem>(Id, forced);
		}
	}
	/// <summary>
	/// Hands the load delegate's Invoke method to the base collection.
	/// </summary>
	public class ViewCollection : VmoObjectGuidBasedCollection<View>
	{
		internal ViewCollection(LoadMethod loadViews, VmoObject parent, bool isInitialized)
			: base(loadViews.Invoke, parent, isInitialized) { }
	}
}
#pragma warning restore 1591
