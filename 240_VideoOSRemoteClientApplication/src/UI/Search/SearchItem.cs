/*
 * View models for rows of the search result list. SearchItemBase holds a fixed title, an open
 * command, optional tool buttons and matched keyword text, plus behaviour flags that subclasses
 * override. SearchItemHeader heads a category group and is expanded or collapsed through its
 * commands, SearchItemSeparator is a non-focusable divider, SearchItem adds selection, and
 * SearchItem<T> carries the underlying object. SearchItemCamera and SearchItemView take their
 * titles from a camera or view, and a camera row offers a smart map button only while its camera
 * has a GIS point.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.AccessControl;

namespace VideoOS.RemoteClient.Application.UI.Search
{
	[DebuggerDisplay("{" + nameof(Title) + "}")]
	public abstract class SearchItemBase : ViewModelBase, ISearchItem
	{
		#region Private data

		private readonly string _title;
		private string _matchingKeywordText;
		private List<SearchItemToolButton> _toolButtons;

		#endregion

		#region Constructor

		protected SearchItemBase(string title, ICommand openCommand)
		{
			OpenCommand = openCommand;
			_title = title;
			_matchingKeywordText = String.Empty;
		}

		#endregion

		#region Public properties

		public string Title
		{
			get { return _title; }
		}

		public string MatchingKeywordText
		{
			get { return _matchingKeywordText; }
			set { SetProperty(ref _matchingKeywordText, value); }
		}

		public List<SearchItemToolButton> ToolButtons
		{
			get { return _toolButtons; }
			set { SetProperty(ref _toolButtons, value); }
		}

		public ICommand OpenCommand { get; private set; }

		/// <summary>
		/// Fixed defaults for the behaviour flags; the setters discard the value, so only an
		/// override in a subclass changes what is reported.
		/// </summary>
		public virtual bool IsExpandable
		{
			get { return false; }
			set { }
		}

		public virtual bool IsExpanded
		{
			get { return false; }
			set { }
		}

		public virtual bool Focusable
		{
			get { return true; }
			set { }
		}

		public virtual bool CanSelect
		{
			get { return false; }
			set { }
		}

		public virtual bool CanMultiSelect
		{
			get { return false; }
			set { }
		}

		#endregion

		/// <summary>
		/// Two items of the same type and title hash alike, so every separator, titled "Separator",
		/// gets the same hash; a null title throws here.
		/// </summary>
		public override int GetHashCode()
		{
			return GetType().GetHashCode() ^ Title.GetHashCode();
		}
	}

	public class SearchItemHeader : SearchItemBase, ISearchItemHeader
	{
		#region Private data

		private readonly Category _category;
		private readonly int _maxResultCount;
		private int _count;
		private bool _isExpanded;
		private bool _isExpandable;
		private ICommand _expandGroupCommand;
		private ICommand _collapseGroupCommand;

		#endregion

		#region Events

		public event EventHandler IsExpandedChanged = delegate { };

		#endregion

		#region Constructor

		public SearchItemHeader(string title, Category category, ICommand openCommand, int maxResultCount) : base(title, openCommand)
		{
			_category = category;
			// Both commands only assign IsExpanded, so any change reaches IsExpandedChanged
			// through its setter.
			_expandGroupCommand = new DelegateCommand((object obj) =>
			{
				IsExpanded = true;
			});

			_collapseGroupCommand = new DelegateCommand((object obj) =>
			{
				IsExpanded = false;
			});

			_maxResultCount = maxResultCount;
		}

		#endregion

		#region Public properties

		public ICommand ExpandGroupCommand
		{
			get { return _expandGroupCommand; }
		}

		public ICommand CollapseGroupCommand
		{
			get { return _collapseGroupCommand; }
		}

		public Category Category
		{
			get { return _category; }
		}

		public int Count
		{
			get { return _count; }
			set { SetProperty(ref _count, value); }
		}

		public override bool IsExpanded
		{
			get => _isExpanded;
			set
			{
				// Raised only when SetProperty reports a change; assigning the current value again
				// raises nothing.
				if (SetProperty(ref _isExpanded, value))
				{
					IsExpandedChanged(this, EventArgs.Empty);
				}
			}
		}

		public override bool IsExpandable
		{
			get => _isExpandable;
			set { SetProperty(ref _isExpandable, value); }
		}

		public int MaxResultCount
		{
			get { return _maxResultCount; }
		}

		#endregion
	}

	public class SearchItemSeparator : SearchItemBase
	{
		#region Constructor

		public SearchItemSeparator() : base("Separator", null)
		{
		}

		#endregion

		public override bool Focusable
		{
			get { return false; }
			set { }
		}
	}

	public class SearchItem : SearchItemBase
	{
		#region PropertyNames

		/// <summary>
		/// The property name comes from the lambda rather than a string literal.
		/// </summary>
		public static readonly string IsSelectedPropertyName = GetPropertyName<SearchItem, bool>(item => item.IsSelected);

		#endregion
		#region Private data

		private bool _isSelected;
		#endregion

		public SearchItem(string title, ICommand openItemCommand) : base(title, openItemCommand)
		{
		}

		public override bool CanSelect
		{
			get => true;
			set {}
		}

		public bool IsSelected
		{
			get => _isSelected;
			set => SetProperty(ref _isSelected, value);
		}
	}

	public class SearchItem<T> : SearchItem, ISearchItem<T>
	{
		private readonly T _item;

		public SearchItem(T item, string title, ICommand openItemCommand) : base(title, openItemCommand)
		{
			_item = item;
		}
		
		#region Public properties

		public T Item
		{
			get { return _item; }
		}
		
		#endregion
	}

	public class SearchItemCamera : SearchItem<Camera>
	{
		private readonly ICommand _openSmartMapCommand;

		/// <summary>
		/// The title is camera.Name, so camera must be non-null; without a smart map command no GIS
		/// handler is attached and ToolButtons stays null.
		/// </summary>
		public SearchItemCamera(Camera camera, ILabeledCommand openItemCommand, ICommand openSmartMapCommand) : 
			base(camera, camera.Name, openItemCommand)
		{
			if (openSmartMapCommand != null)
			{
				_openSmartMapCommand = openSmartMapCommand;
				// A weak WPF subscription, so the camera's event does not keep this item alive;
				// each GisPointChanged rebuilds the tool buttons.
				WeakEventManager<Camera, EventArgs>.AddHandler(camera, "GisPointChanged", Camera_GisPointChanged);
				UpdateToolButtons();
			}
		}

		public override bool CanMultiSelect
		{
			get => true;
			set { }
		}

		private void Camera_GisPointChanged(object sender, EventArgs eventArgs)
		{
			UpdateToolButtons();
		}

		private void UpdateToolButtons()
		{
			List<SearchItemToolButton> toolButtons = null;

			// An empty GIS point sets ToolButtons to null rather than an empty list; otherwise a
			// single smart map button is built with the camera in its Tag.
			if (!Item.GisPoint.IsPointEmpty)
			{
				toolButtons = new List<SearchItemToolButton>
				{
					new SearchItemToolButton("ImgCameraSearchOpenSmartMap", resources.Strings.SearchItemToolButtonOpenSmartMap, _openSmartMapCommand)
					{
						Tag = Item
					}
				};
			}

			ToolButtons = toolButtons;
		}
	}


	public class SearchItemView : SearchItem<View>
	{
		public SearchItemView(View view, ICommand openCommand) : base(view, view.DisplayName, openCommand)
		{
		}
	}
}
