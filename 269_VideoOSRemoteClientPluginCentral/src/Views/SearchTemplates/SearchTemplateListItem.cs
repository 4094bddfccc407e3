using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.Search;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.SearchTemplates
{
	/// <summary>
	/// ViewModel class for a search template list item.
	/// </summary>
	internal sealed class SearchTemplateListItem : ViewModelBase, IComparable<SearchTemplateListItem>
	{
		/// <summary>
		/// Initialize a new instance of the <see cref="SearchTemplateListItem"/> class.
		/// </summary>
		/// <param name="template">The search template.</param>
		/// <param name="combineType">The combine type</param>
		/// <param name="searchFilterCategories">Search filter categories for the template</param>
		/// <param name="serializingError">A value indicating if the template has a serializing error.</param>
		/// <param name="missingFeature">A value indicating if the template has a missing feature.</param>
		/// <param name="missingCameraCount">The amount of cameras not found in the system.</param>
		/// <param name="includedCameraCount">The amount of cameras added to the search.</param>
		/// <param name="maxCameraCount">The max amount of cameras that can be selected</param>
		/// <param name="timeScope">The search template time scope.</param>
		/// <param name="scopeDuration">The search template scope duration.</param>
		public SearchTemplateListItem([NotNull] ISearchTemplate template, SearchResultCombineType combineType, IEnumerable<SearchFilterCategory> searchFilterCategories, bool serializingError, bool missingFeature, int missingCameraCount, int includedCameraCount, int maxCameraCount, ITimeScope timeScope, ScopeDuration scopeDuration)
		{
			template.NullCheck();

			SearchTemplate = template;
			CombineType = combineType;
			SearchFilterCategories = searchFilterCategories;

			// A serialization error or a missing feature blocks opening. When both are set, the
			// serialization error wins the tooltip. Camera warnings are only computed for openable
			// templates, so an item has an error or at most one warning, and the other tooltip
			// stays empty.
			CanBeOpened = !serializingError && !missingFeature;

			if (!CanBeOpened)
			{
				if (serializingError)
				{
					ErrorIconTooltip = Strings.ManageSearchTemplatesDialog_DeserializeError;
				}
				else if (missingFeature)
				{
					ErrorIconTooltip = Strings.ManageSearchTemplatesDialog_MissingFeature;
				}
			}
			else if (maxCameraCount < includedCameraCount - missingCameraCount)
			{
				// The limit check counts only available cameras. The shown count is included minus
				// max. Example: 12 included, 2 missing, max 8 gives 10 > 8, so the warning shows
				// 4. The singular text gets only the count, and the plural also gets the max.
				var extraCameraCount = includedCameraCount - maxCameraCount;
				WarningIconTooltip = extraCameraCount == 1
						? string.Format(
							System.Globalization.CultureInfo.CurrentCulture,
							Strings.ManageSearchTemplatesDialog_CameraCountWarningSingle, extraCameraCount)
						: string.Format(
							System.Globalization.CultureInfo.CurrentCulture,
							Strings.ManageSearchTemplatesDialog_CameraCountWarningMultiple, extraCameraCount, maxCameraCount);
			}
			else if (missingCameraCount > 0)
			{
				// Reached only when the camera limit holds. For example, 3 missing cameras gives
				// the plural text with 3.
				var count = missingCameraCount;
				WarningIconTooltip = count == 1
						? string.Format(
							System.Globalization.CultureInfo.CurrentCulture,
							Strings.ManageSearchTemplatesDialog_CameraNotAvailableWarningSingle, count)
						: string.Format(
							System.Globalization.CultureInfo.CurrentCulture,
							Strings.ManageSearchTemplatesDialog_CameraNotAvailableWarningMultiple, count);
			}

			IncludedCameraCount = includedCameraCount;
			TimeScope = timeScope;
			ScopeDuration = scopeDuration;
			// Writes name, description and privacy straight into the backing fields, with no
			// change notifications and without setting IsModified, then clears the flag.
			Reset(false);
		}

		/// <summary>
		/// Gets the original name of the template.
		/// </summary>
		public string OriginalName => SearchTemplate.Name;

		/// <summary>
		/// Gets the name of the template.
		/// </summary>
		public string Name
		{
			get => _name;
			set
			{
				// Only a real change (SetProperty returns true) marks the item modified. Typing
				// the original value back does not clear the flag; only Reset or ResetModified
				// does.
				if (SetProperty(ref _name, value))
				{
					IsModified = true;
				}
			}
		}

		private string _name;

		/// <summary>
		/// Gets the description of the template.
		/// </summary>
		public string Description
		{
			get => _description;
			set
			{
				if (SetProperty(ref _description, value))
				{
					IsModified = true;
				}
			}
		}

		private string _description;

		public bool IsPrivate
		{
			get => _isPrivate;
			set
			{
				if (SetProperty(ref _isPrivate, value))
				{
					IsModified = true;
				}
			}
		}

		private bool _isPrivate;

		/// <summary>
		/// Gets the search filter categories for this template.
		/// </summary>
		public IEnumerable<SearchFilterCategory> SearchFilterCategories { get; }

		/// <summary>
		/// Gets the search template.
		/// </summary>
		public ISearchTemplate SearchTemplate { get; }

		/// <summary>
		/// Gets the combine type
		/// </summary>
		public SearchResultCombineType CombineType { get; }

		/// <summary>
		/// Gets a value indicating if the search template can be opened.
		/// </summary>
		/// <value>
		///   <c>true</c> if it can be opened; otherwise, <c>false</c>.
		/// </value>
		public bool CanBeOpened { get; }

		/// <summary>
		/// Gets the error icon tooltip.
		/// </summary>
		/// <value>
		/// The error icon tooltip.
		/// </value>
		public string ErrorIconTooltip { get; } = string.Empty;

		/// <summary>
		/// Gets the warning icon tooltip.
		/// </summary>
		/// <value>
		/// The warning icon tooltip.
		/// </value>
		public string WarningIconTooltip { get; } = string.Empty;

		/// <summary>
		/// Gets the amount of camera the template has added to the search.
		/// </summary>
		public int IncludedCameraCount { get; }

		/// <summary>
		/// Gets the time scope of the search template.
		/// </summary>		
		public ITimeScope TimeScope { get; }

		/// <summary>
		/// Gets the scope duration of the search template.
		/// </summary>	
		public ScopeDuration ScopeDuration { get; }

		public bool IsModified
		{
			get => _isModified;
			private set => SetProperty(ref _isModified, value);
		}

		private bool _isModified;

		/// <summary>
		/// Reset this instance to it's original values.
		/// </summary>
		internal void Reset(bool notify = true)
		{
			if (!notify)
			{
				_name = SearchTemplate.Name;
				_description = SearchTemplate.Description;
				_isPrivate = SearchTemplate.IsPrivate;
			}
			else
			{
				// The setters raise notifications and set IsModified, which ResetModified below
				// clears again. OriginalName has no setter, so it is raised explicitly.
				Name = SearchTemplate.Name;
				Description = SearchTemplate.Description;
				IsPrivate = SearchTemplate.IsPrivate;
				OnPropertyChanged(nameof(OriginalName));
			}

			ResetModified();
		}

		/// <summary>
		/// Reset modified flag for this instance.
		/// </summary>
		internal void ResetModified()
		{
			IsModified = false;
		}

		/// <summary>
		/// Sorts by the saved name, ordinal and case-insensitive, so unsaved edits to Name do not
		/// reorder the list. other must not be null.
		/// </summary>
		public int CompareTo(SearchTemplateListItem other)
			=> string.Compare(OriginalName, other.OriginalName, StringComparison.OrdinalIgnoreCase);

		public override string ToString()
			=> OriginalName;
	}
}
