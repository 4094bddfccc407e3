using System;
using VideoOS.Platform.Search;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
	/// <summary>
	/// Wraps a DRARIVEL search definition together with its category. Init and Close mark the start and
	/// end of its use, so they should be called in pairs.
	/// </summary>
	public interface ISearchDefinitionWrapper
	{
		/// <summary>
		/// Unique identifier.
		/// </summary>
		Guid Id { get; }

		/// <summary>
		///  Gets the search attribute category.
		/// </summary>
		SearchFilterCategory SearchAttributeCategory { get; }

		/// <summary>
		/// Gets the search definition.
		/// </summary>
		SearchDefinition SearchDefinition { get; }

		/// <summary>
		/// Called when search definition should be initialized.
		/// </summary>
		void Init();

		/// <summary>
		/// Called when search definition should be closed.
		/// </summary>
		void Close();
	}
}
