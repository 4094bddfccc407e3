using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Search
{
	/// <summary>
	/// Provides view and camera lists for the SearchView ISearchCategoryProvider implemenation.
	/// </summary>
	internal class ConfigurationSearchAdapter : ISearchCategoryProvider
	{
		private readonly IApplicationController _applicationController;

		/// <summary>
		/// Fires when the underlying configuration has changed. Typically viewes or cameras has been added/removed. 
		/// </summary>
		public event EventHandler ConfigurationChanged = delegate { };

		/// <summary>
		/// Create the ConfigurationSearchAdapter.
		/// </summary>
		/// <param name="applicationController">Application controller with configuration.</param>
		public ConfigurationSearchAdapter(IApplicationController applicationController)
		{
			_applicationController = applicationController;
			_applicationController.ConfigurationChangedEvent += _applicationController_ConfigurationChangedEvent;
			_applicationController.SystemInformationChangedEvent += _applicationController_SystemInformationChangedEvent;
			_applicationController.ViewGroupModifiedEvent += _applicationController_ViewGroupModifiedEvent;
		}

		/// <summary>
		/// Categories to build an index for.
		/// </summary>
		public IEnumerable<Category> Categories
		{
			// A new array is returned on each call; the two static category objects are compared
			// by reference in the index build, so they must stay the same instances.
			get { return new Category[] {Views, Cameras}; }
		}


		/// <summary>
		/// Launch a background build of the category index.
		/// </summary>
		/// <typeparam name="T">Type of item.</typeparam>
		/// <param name="category">Category.</param>
		/// <returns>Object array of items in the category.</returns>
		public Task<T[]> BuildCategoryIndexAsync<T>(Category<T> category) where T : class
		{
			// Runs on a thread-pool thread, so the configuration is read off the UI thread and may
			// change while the build runs.
			return Task.Factory.StartNew(() => BuildCategoryIndexAsyncCore(category));
		}

		private T[] BuildCategoryIndexAsyncCore<T>(Category<T> category) where T : class
		{
			// Categories are matched by reference against the static Views and Cameras objects;
			// any other category throws.
			if (ReferenceEquals(category, Views))
			{
				if (_applicationController.Configuration != null)
				{
					// OfType<View> drops entries of other types, and OfType<T> yields nothing if T
					// does not match the category's item type.
					return _applicationController.Configuration.ViewGroupManager.GetAllViews().OfType<Data.Configuration.View>().OrderBy(v => v.DisplayName).OfType<T>().ToArray();
				}
				// A missing configuration gives an empty result rather than an error, so a search
				// before configuration loads finds nothing.
				return new T[] { };
			}
			if (ReferenceEquals(category, Cameras))
			{
				if (_applicationController.Configuration != null)
				{
					// Only Configuration is checked for null here, not SystemInformation or its
					// ServerConfiguration.
					return _applicationController.SystemInformation.ServerConfiguration.AllCameras.OrderBy(c => c.Name).OfType<T>().ToArray();
				}
				return new T[] { };
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// The view group or cameras used for categories has been updated.
		/// </summary>
		private void _applicationController_SystemInformationChangedEvent(object sender, EventArgs e)
		{
			OnConfigurationChanged();
		}

		private void _applicationController_ViewGroupModifiedEvent(object sender, ViewGroupEventArgs e)
		{
			OnConfigurationChanged();
		}

		private void _applicationController_ConfigurationChangedEvent(object sender, EventArgs e)
		{
			OnConfigurationChanged();
		}

		/// <summary>
		/// The underlaying configuration has changed. Raise <see cref="ConfigurationChanged"/>.
		/// </summary>
		protected void OnConfigurationChanged()
		{
			// The event starts with an empty delegate, so raising it needs no null check even with
			// no subscribers.
			ConfigurationChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Object that represents the views category of the index.
		/// </summary>
		public static readonly Category<Data.Configuration.View> Views = new Category<Data.Configuration.View>();

		/// <summary>
		/// Object that represents the camera category of the index.
		/// </summary>
		public static readonly Category<Camera> Cameras = new Category<Camera>();
	}
}
