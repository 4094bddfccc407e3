using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.AccessControl;
using View = VideoOS.RemoteClient.Application.Data.Configuration.View;

namespace VideoOS.RemoteClient.Application.UI.Search
{
	/// <summary>
	/// Base view model class for implementing search clients.
	/// </summary>
	/// <remarks>This view model can be used to implement new search clients that can search for hardware
	/// devices, views and logical items.</remarks>
	public class SearchViewModelBase : ViewModelBase, System.IObserver<ISearchSession>
	{
		private readonly ILabeledCommand _openItemCommand;
		private readonly ICommand _openSelectedItemsCommand;
		private readonly ICommand _clickItemCommand;
		private readonly DelegateCommand _addKeywordCommand;
		private readonly ICommand _clearSearchCommand;
		private readonly ICommand _openSmartMapCommand;
		private const string ValueKey = "Value";

		/// <summary>
		/// The maximum number of results shown for a group when it is collapsed.
		/// </summary>
		public static readonly int MaxResultsWhenGroupIsCollapsed = 5;

		/// <summary>
		/// The maximum number of cameras to open.
		/// </summary>
		public static readonly int MaxCamerasToOpen = 25;

		/// <summary>
		/// The settings key used to store whether the tag selector is opened.
		/// </summary>
		public static readonly string IsTagSelectorOpenedKey = "IsTagSelectorOpened";

		private const int _maxVisibleKeywords = 25;

		private const int _maxMatchingViews = 100;

		private const int _maxMatchingCameras = 100;

		// List of all instances of SearchViewModelBase instances.
		private static readonly LiveInstanceCollection<SearchViewModelBase> _instances = new LiveInstanceCollection<SearchViewModelBase>();

		private ISearchSession _session;

		private bool _isInvalidated;


		/// <summary>
		/// Initializes a new instance of <see cref="VideoOS.RemoteClient.Application.UI.Search.SearchViewModelBase"/>.
		/// </summary>
		/// <param name="searchManager">The search manager instance.</param>
		/// <param name="openItemLabel">The label that should be shown when right clicking on an item in the search result.</param>
		/// <param name="includeCamerasOnly">Specifies if only camera items should be included in search results.</param>
		/// <param name="enableOpenSmartMapCommand">Specifies if 'Open Smart Map' command is to be enabled.</param>
		public SearchViewModelBase([NotNull] ISearchManager searchManager, string openItemLabel, bool includeCamerasOnly, bool enableOpenSmartMapCommand)
		{
			searchManager.NullCheck(nameof(searchManager));

			_searchManager = searchManager;
			// Registering lets the shared tag selector state notify every live panel.
			_instances.Register(this);

			_enableOpenSmartMapCommand = enableOpenSmartMapCommand;
			_openItemCommand = new LabeledDelegateCommand(openItemLabel, OpenItem);
			_openSelectedItemsCommand = new DelegateCommand(_ => OpenSelectedItems());
			_clickItemCommand = new DelegateCommand(_ => OpenClickedItem());
			_addKeywordCommand = new DelegateCommand(o => AddKeyword(o as IKeyword));
			_clearSearchCommand = new DelegateCommand(_ => Clear());
			_openSmartMapCommand = new DelegateCommand(toolButton => OpenSmartMap((SearchItemToolButton) toolButton));
			_isTagSelectorAvailable = true;


			Category<Camera> cameraCategory = ConfigurationSearchAdapter.Cameras;
			Category<View> viewCategory = ConfigurationSearchAdapter.Views;
			
			// Each category shows at most MaxResultsWhenGroupIsCollapsed items while collapsed,
			// and at most its own cap of matches overall.
			var camerasSearchOption = cameraCategory.CreateOptions(MaxResultsWhenGroupIsCollapsed, _maxMatchingCameras, 
				c => CreateCameraItem(c), 
				() => CreateHeaderItem(resources.Strings.SearchCategoryCameras, cameraCategory), 
				() => CreateSeparator());
			
			var viewsSearchOption = viewCategory.CreateOptions(MaxResultsWhenGroupIsCollapsed, _maxMatchingViews, 
				v => CreateViewItem(v), 
				() => CreateHeaderItem(resources.Strings.SearchCategoryViews, viewCategory), 
				() => CreateSeparator());

			// Categories are passed in display order: views come before cameras when both are
			// searched.
			var sessionOptions = includeCamerasOnly 
				? new SessionOptions(_maxVisibleKeywords, camerasSearchOption) // Do search for cameras only 
				: new SessionOptions(_maxVisibleKeywords, viewsSearchOption, camerasSearchOption); // Do search for all views and cameras
						
			// The session itself arrives later through OnNext. The returned handle is kept only so
			// that Dispose can end the session.
			_searchSession = searchManager.StartSearchSession(this, sessionOptions);
			Invalidate();
		}
		
		#region Public Properties

		/// <summary>
		/// Gets the search session object.
		/// </summary>
		public ISearchSession Session
		{
			get { return _session; }
			set { SetProperty(ref _session, value, "Session"); }
		}
		
		/// <summary>
		/// Gets the command used when clearing the search text.
		/// </summary>
		public ICommand ClearSearchCommand
		{ 
			get { return _clearSearchCommand; }
		}

		/// <summary>
		/// Gets the command used when opening a search result item.
		/// </summary>
		public ILabeledCommand OpenItemCommand
		{
			get { return _openItemCommand; }
		}

		/// <summary>
		/// Gets the command used when opening the currently selected search result items.
		/// Usually invoked by hitting the Enter key.
		/// </summary>
		public ICommand OpenSelectedItemsCommand
		{
			get { return _openSelectedItemsCommand; }
		}

		/// <summary>
		/// Gets the command used when search result items is clicked.
		/// </summary>
		public ICommand ClickItemCommand
		{
			get { return _clickItemCommand; }
		}

		/// <summary>
		/// Gets the command that is used when adding a keyword.
		/// </summary>
		public DelegateCommand AddKeywordCommand
		{
			get { return _addKeywordCommand; }
		}

		#endregion

		private bool _enableOpenSmartMapCommand;

		private string _text;

		private ISearchManager _searchManager;

		private object _searchSession;

		/// <summary>
		/// Gets or sets the search text.
		/// </summary>
		/// <remarks>The search is performed using the search engine as soon as the value is
		/// changed.</remarks>
		public string Text
		{
			get { return _text; }
			set
			{
				if (SetProperty(ref _text, value, "Text"))
				{
					UpdateResultsAsync();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Creates a Camera item instance. Can be used instead of using the default constructor for <see cref="SearchItemCamera"/> and
		/// then use the <see cref="Session"/> to add the item.
		/// </summary>
		/// <param name="camera"></param>
		/// <returns></returns>
		protected virtual SearchItemCamera CreateCameraItem(VideoOS.Shared.ServerAPI.Camera camera)
		{
			ICommand openSmartMapCommand = null;
			// SystemInformation is null-checked, but ServerConfiguration is not, so it is assumed
			// to be present whenever SystemInformation is. Passing a null command leaves the
			// camera item without the map action.
			if (_enableOpenSmartMapCommand &&
			    Application.ControllerManager.ApplicationController.SystemInformation != null &&
			    Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().SmartMap)
			{
				// Only to be added to camera search result items
				openSmartMapCommand = _openSmartMapCommand; 
			}
			
			// Creates the camera item
			var searchItem = new SearchItemCamera(camera, _openItemCommand, openSmartMapCommand);
			// A weak event handler is used, so that handling selection changes does not keep the
			// result items alive after the session drops them.
			PropertyChangedEventManager.AddHandler(searchItem, OnSelectionChanged, SearchItem.IsSelectedPropertyName);
				
			// Returns the camera item
			return searchItem;
		}

		/// <summary>
		/// Creates a View item instance. Can be used instead of using the default constructor for <see cref="SearchItemView"/> and
		/// then use the <see cref="Session"/> to add the item.
		/// </summary>
		/// <param name="view"></param>
		/// <returns></returns>
		protected virtual SearchItemView CreateViewItem(View view)
		{
			var searchItem = new SearchItemView(view, _openItemCommand);
			PropertyChangedEventManager.AddHandler(searchItem, OnSelectionChanged, SearchItem.IsSelectedPropertyName);
			return searchItem;
		}

		/// <summary>
		/// Creates a header item instance. Can be used instead of using the default constructor for <see cref="SearchItemHeader"/>
		/// and then use the <see cref="Session"/> to add the item.
		/// </summary>
		/// <param name="title"></param>
		/// <param name="category"></param>
		/// <returns></returns>
		protected virtual SearchItemHeader CreateHeaderItem(string title, Category category)
		{
			var searchItem = new SearchItemHeader(title, category, _openItemCommand, 100);
			PropertyChangedEventManager.AddHandler(searchItem, OnSelectionChanged, SearchItem.IsSelectedPropertyName);
			return searchItem;
		}

		/// <summary>
		/// Creates a separator item. Can be used instead of using the default constructor for <see cref="SearchItemSeparator"/> and
		/// then use the <see cref="Session"/> to add the item.
		/// </summary>
		/// <returns></returns>
		protected virtual SearchItemSeparator CreateSeparator()
		{
			var searchItem = new SearchItemSeparator();
			PropertyChangedEventManager.AddHandler(searchItem, OnSelectionChanged, SearchItem.IsSelectedPropertyName);
			return searchItem;
		}
		
		/// <summary>
		/// Called when selection changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSelectionChanged(object sender, PropertyChangedEventArgs e)
		{
			// Updates the drag and drop object since the selection has possibly changed.
			DraggedDeviceIdList draggedDeviceIdList = null;

			if (Session != null)
			{
				// Gets the device ids for the selected cameras.
				var deviceids =
					(from resultItem in Session.Items.OfType<SearchItemCamera>()
					 where resultItem.IsSelected
					 select resultItem.Item.DeviceId).ToArray();

				// Converts the results into an instance of the DraggedDeviceIdList class.
				if (deviceids.Length != 0)
				{
					draggedDeviceIdList = new DraggedDeviceIdList();
					draggedDeviceIdList.AddRange(deviceids);
				}
			}

			// The drag payload is null when no camera is selected, not an empty list.
			DragDropObject = draggedDeviceIdList;
		}

		private async void UpdateResultsAsync()
		{
			try
			{
                if (Session != null)
				{
					// Update the search session.
					await Session.UpdateAsync(Text);

					// The search text is updated when the call has returned.
					CurrentSearchText = Text;
					Invalidate();
				}
			}
			catch
			{
			}
		}
		
		private string _currentSearchText;

		/// <summary>
		/// Gets or sets the current search text that are in effect for the search result.
		/// </summary>
		public string CurrentSearchText
		{
			get { return _currentSearchText; }
			set { if (SetProperty(ref _currentSearchText, value, "CurrentSearchText")) Invalidate(); }
		}

		/// <summary>
		/// Gets or sets whether the search text has focus.
		/// </summary>
		private bool _isSearchTextFocused;
        public bool IsSearchTextFocused
		{
			get { return _isSearchTextFocused; }
			set { if( SetProperty(ref _isSearchTextFocused, value, "IsSearchTextFocused")) Invalidate(); }
		}

		/// <summary>
		/// Gets or sets whether the keyboard focus is within the search panel.
		/// </summary>
		private bool _isKeyboardFocusWithinPanel;
        public bool IsKeyboardFocusWithinPanel
		{
			get { return _isKeyboardFocusWithinPanel; }
			set { if (SetProperty(ref _isKeyboardFocusWithinPanel, value, "IsKeyboardFocusWithinPanel")) Invalidate(); }
		}
		
		/// <summary>
		/// Gets or sets whether the result list is visible.
		/// </summary>
		private bool _isResultListVisible;
        public bool IsResultListVisible
		{
			get { return _isResultListVisible; }
			set { if (SetProperty(ref _isResultListVisible, value, "IsResultListVisible")) Invalidate(); }
		}
		
		/// <summary>
		/// Gets or sets whether the view tree is visible.
		/// </summary>
		private bool _isViewTreeVisible;
        public bool IsViewTreeVisible
		{
			get { return _isViewTreeVisible; }
			set { if (SetProperty(ref _isViewTreeVisible, value, "IsViewTreeVisible")) Invalidate(); }
		}

		/// <summary>
		/// Gets or sets if the tag selector is currently open.
		/// </summary>
		private bool _isTagSelectorOpenCalculated;
        public bool IsTagSelectorOpenCalculated
		{
			get { return _isTagSelectorOpenCalculated; }
			set { SetProperty(ref _isTagSelectorOpenCalculated, value, "IsTagSelectorOpenCalculated"); }
		}
		
		private static bool? _isTagSelectorOpened;

		/// <summary>
		/// Gets or sets the if the tag selector is opened or closed.
		/// The value is maintained within the application session.
		/// </summary>
		public bool IsTagSelectorOpened
		{
			get 
			{
				// The value is loaded lazily on first read. OnNext resets it to null, so the next
				// read after a new session reloads it from the user's settings.
				if(!_isTagSelectorOpened.HasValue)
				{
					LoadIsTagSelectorOpened();
				}
				return _isTagSelectorOpened == true; 
			}
			set 
			{
				// The backing field is static, so every live instance shares one open state. The
				// other instances are told by hand because SetProperty raises PropertyChanged only
				// for this instance.
				if (SetProperty(ref _isTagSelectorOpened, value, "IsTagSelectorOpened"))
				{
					// Notify all live instances about the change to the opened state of the tag selector.
					foreach (var instance in _instances.GetInstances())
					{
						if(this != instance)
							instance.OnPropertyChanged("IsTagSelectorOpened");
					}
					Invalidate();
					// Saving happens on every real change, including the change made while loading
					// the stored value in LoadIsTagSelectorOpened, which writes the same value
					// back.
					SaveIsTagSelectorOpened();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets whether the tag selector is available.
		/// </summary>
		private bool _isTagSelectorAvailable;
        public bool IsTagSelectorAvailable
		{
			get { return _isTagSelectorAvailable; }
			set { if (SetProperty(ref _isTagSelectorAvailable, value, "IsTagSelectorAvailable")) Invalidate(); }
		}
		
		/// <summary>
		/// Gets or sets whether the tag selector is ready to be displayed.
		/// </summary>
		private bool _isTagSelectorAvailableCalculated;
        public bool IsTagSelectorAvailableCalculated
		{
			get { return _isTagSelectorAvailableCalculated; }
			set { SetProperty(ref _isTagSelectorAvailableCalculated, value, "IsTagSelectorAvailableCalculated"); }
		}
		
		/// <summary>
		/// Gets or sets whether the tag selector has keyboard focus.
		/// </summary>
		private bool _isTagSelectorFocused;
        public bool IsTagSelectorFocused
		{
			get { return _isTagSelectorFocused; }
			set { if (SetProperty(ref _isTagSelectorFocused, value, "IsTagSelectorFocused")) Invalidate(); }
		}
		
		/// <summary>
		/// Gets or sets whether the result list has focus.
		/// </summary>
		private bool _isResultListFocused;
        public bool IsResultListFocused
		{
			get { return _isResultListFocused; }
			set { if( SetProperty(ref _isResultListFocused, value, "IsResultListFocused")) Invalidate(); }
		}

		private object _dragDropObject;

		/// <summary>
		/// Gets or sets an object that should be used for supported drag and drop operations.
		/// Should be set when the selection in the result list view is changed, typically containing
		/// the selected cameras in the result list.
		/// </summary>
		public object DragDropObject
		{
			get { return _dragDropObject; }
			set { SetProperty(ref _dragDropObject, value, "DragDropObject"); }
		}

		private object _focusedItem;
		
		/// <summary>
		/// Gets or sets the search item that currently has keyboard focus.
		/// </summary>
		public object FocusedItem
		{
			get { return _focusedItem; }
			set { SetProperty(ref _focusedItem, value, "FocusedItem"); }
		}

		private void Clear()
		{
			Text = string.Empty;
		}

		private void OpenSmartMap(SearchItemToolButton toolButton)
		{
			// The tool button's Tag is cast to Camera. Anything else throws InvalidCastException.
			var camera = (Camera)toolButton.Tag;
			ActionsManager.Invoke(typeof(ShowDevicePositionOnSmartMapInNewTabAction), camera, "SearchViewModelBase");
		}

		private void AddKeyword(IKeyword keyword)
		{
			if (keyword != null)
			{
				if (string.IsNullOrWhiteSpace(Text))
				{
					// Add keyword with no search text. Add quotations to include spaces if any.
					Text = string.Format(CultureInfo.InvariantCulture, "\"{0}\" ", keyword);
					return;
				}

				// We are in editing mode. Check if we should replace a part of the current search text or should just add more text.
				if (Char.IsWhiteSpace(Text[Text.Length - 1]))
				{
					// Add keyword at the end. Add quotations to include spaces if any.
					Text = Text + string.Format(CultureInfo.InvariantCulture, "\"{0}\" ", keyword);
					return;
				}

				// The current text ends with a non-whitespace character. This means that we should replace the portion
				// of the search text that matches the tokenized search text, with the search keyword.
				string tokenizedText = SearchTextTokenizer.Tokenize(Text).LastOrDefault();

				// Create new search text
				var builder = new StringBuilder();

				if (tokenizedText != null && tokenizedText.Length > 0)
				{
					// Trim end of text
					builder.Append(Text, 0, Text.Length - tokenizedText.Length);
				}

				// Add keyword at the end. Add quotations to include spaces if any.
				builder.AppendFormat(CultureInfo.InvariantCulture, "\"{0}\" ", keyword);

				// Done, update the search text.
				Text = builder.ToString();
			}
		}

		private void OpenSelectedItems()
		{
			if (Session != null)
			{
				// Opens view
				var viewitem = Session.Items.OfType<SearchItemView>().Where(item => item.IsSelected).FirstOrDefault();
				if (viewitem != null)
				{
					OpenView(viewitem.Item);
					return;
				}

				// The selected search items are assumed to be one or more Cameras, since its not possible to select both
				// Camera and HW. If the invoked commad does not support the selected search items, they shoud be ignored.
				List<SearchItemCamera> cameras = Session.Items.OfType<SearchItemCamera>().Where(item => item.IsSelected).ToList();
				if (cameras.Any())
				{
					Open(cameras);
					return;
				}

				// Opens the currently focused item
				SearchItemHeader header = FocusedItem as SearchItemHeader;
				if (header != null)
				{
					OpenHeaderItem(header);
					return;
				}
			}
		}

		private void OpenClickedItem()
		{
			if (FocusedItem != null)
			{
				OnItemClicked(FocusedItem);
			}
		}

		/// <summary>
		/// Called when the user wants to open a search result item.
		/// </summary>
		/// <param name="item"></param>
		protected void OpenItem(object item)
		{
			var searchItem = item as SearchItemBase;
			if (searchItem == null)
				return;

			// Call correct virtual method for opening the item based on its type.
			var viewItem = searchItem as SearchItemView; 
			var cameraItem = searchItem as SearchItemCamera;
			var headerItem = searchItem as SearchItemHeader;

			// These checks do not use else, so an item that matches more than one type is opened
			// once for each match.
			if (viewItem != null) OpenView(viewItem.Item);
			if (cameraItem != null) Open(new List<SearchItemCamera>{ cameraItem });
			if (headerItem != null) OpenHeaderItem(headerItem);
		}

		/// <summary>
		/// Called when opening a search result clicked item.
		/// Should be overridden in derived classes to open search item.
		/// </summary>
		/// <param name="focusedItem"></param>
		protected virtual void OnItemClicked(object focusedItem)
		{
		}

		/// <summary>
		/// Called when user wants to open the selected search item.
		/// </summary>
		/// <param name="headerItem"></param>
		protected virtual void OpenHeaderItem(SearchItemHeader headerItem)
		{
		}

		/// <summary>
		/// Should be overridden in derived classes that supports opening one or more camera devices.
		/// </summary>
		/// <param name="cameras"></param>
		protected virtual void Open(List<SearchItemCamera> cameras)
		{
		}

		/// <summary>
		/// Should be overridden in derived classes that supports opening a Smart Client view.
		/// </summary>
		/// <param name="view"></param>
		protected virtual void OpenView(View view)
		{
		}

		public virtual void Dispose()
		{
			// Only the search session is ended here. The instance is not removed from the shared
			// instance collection.
			_searchManager.EndSearchSession(_searchSession);
		}
		
		private void Invalidate()
		{
			_isInvalidated = true;
			// Invalidate only raises a flag and posts UpdateCore to the current synchronization
			// context, so several property changes in one burst are folded into one recalculation.
			// The first posted UpdateCore does the work and clears the flag, and the later ones
			// find it false and return. It must be called from a thread with a synchronization
			// context, such as the UI thread, or FromCurrentSynchronizationContext throws.
			Task.Factory.StartNew(
				() =>
				{
					UpdateCore();
				}, 
				CancellationToken.None,
				TaskCreationOptions.None,
				System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void UpdateCore()
		{
			if (_isInvalidated)
			{
				// Session.Keywords is read without a null check, so this assumes OnNext has
				// already delivered a session by the time the posted update runs. The tag selector
				// is offered only while one of the three search controls has focus and there is at
				// least one keyword to show.
				IsTagSelectorAvailableCalculated = IsTagSelectorAvailable && (IsTagSelectorFocused || IsSearchTextFocused || IsResultListFocused) && Session.Keywords.Count > 0;
				IsTagSelectorOpenCalculated = IsTagSelectorAvailableCalculated && IsTagSelectorOpened;
				// The result list needs both the typed text and the text the session last finished
				// searching for. This keeps the view tree showing until the first UpdateAsync for
				// non-blank text has returned.
				IsResultListVisible = !string.IsNullOrWhiteSpace(Text) && !string.IsNullOrWhiteSpace(CurrentSearchText);
				IsViewTreeVisible = !IsResultListVisible;
				_isInvalidated = false;
			}
		}

		public void OnCompleted()
		{
		}

		public void OnError(Exception error)
		{
		}

		public void OnNext(ISearchSession value)
		{
			Session = value;
			// Clearing the text starts a new search against the new session and returns the panel
			// to the view tree.
			Text = string.Empty;

			// Add events to detect change
			if (Session != null)
			{
				// The empty property name subscribes to every property change on these
				// collections, so any change to the keywords or results recomputes the tag
				// selector state.
				PropertyChangedEventManager.AddHandler(Session.Keywords, ResultChanged, string.Empty);
				PropertyChangedEventManager.AddHandler(Session.Items, ResultChanged, string.Empty);
			}

			// The stored state is cleared after the new session is in place, so the next read of
			// IsTagSelectorOpened reloads it for the user and server of this session.
			_isTagSelectorOpened = default(bool?);
		}

		private void ResultChanged(object sender, PropertyChangedEventArgs e)
		{
			Invalidate();
		}

		private void LoadIsTagSelectorOpened()
		{
			if (Application.ControllerManager.ApplicationController != null && 
				Application.ControllerManager.ApplicationController.Configuration != null && 
				Application.ControllerManager.ApplicationController.Configuration.LocalSettingManager != null)
			{
				// Load the value stored in client settings
				var xmlDoc = Application.ControllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserServerSetting(IsTagSelectorOpenedKey);
				if (xmlDoc != null)
				{
					var value = xmlDoc.DocumentElement.GetAttribute(ValueKey);
					bool boolValue;
					// A missing, empty or unparsable attribute counts as closed. Assigning through
					// the property raises change notifications for every instance and also
					// triggers a save.
					IsTagSelectorOpened = bool.TryParse(value, out boolValue) && boolValue;
				}
			}
		}
		
		private void SaveIsTagSelectorOpened()
		{
			var xmlDoc = new XmlDocument();
			var element = xmlDoc.CreateElement(IsTagSelectorOpenedKey);
			element.SetAttribute(ValueKey, IsTagSelectorOpened.ToString(CultureInfo.InvariantCulture));
			xmlDoc.AppendChild(element);
			Application.ControllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserServerSetting(IsTagSelectorOpenedKey, xmlDoc);
		}
	}
}
