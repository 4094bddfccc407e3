/*
 * Five multi-select search filters for vehicle color, make, model, side and type, all built the
 * same way. Each has a fixed Id, a localized name and description, and a caller-supplied
 * dictionary from Guid to plain string values, shown exactly as given. Each filter's name string
 * is the same resource used as the matching property name on a search result.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.SearchAgents.LPR.Properties;
using VideoOS.SearchAgents.LPR.SearchAgent;

namespace VideoOS.SearchAgents.LPR.SearchFilters
{
	/// <summary>
	/// Color filter; its name matches the result's vehicle color property.
	/// </summary>
	public class LicensePlateVehiclePropertyColorFilter : MultiSelectionSearchFilter<string>
	{
		/// <summary>
		/// Fixed Id, distinct from those of the other four filters.
		/// </summary>
		private static Guid _id = new Guid("870BB60D-9FBD-4752-96AB-628DF811E2C0");

		/// <summary>
		/// The private constructor sets identity and text only; the public one chains to it and
		/// adds the items.
		/// </summary>
		private LicensePlateVehiclePropertyColorFilter()
		{
			Id = _id;
			Name = Strings.LicensePlateVehiclePropertyColorSearchAttributeName;
			Description = Strings.LicensePlateVehiclePropertyColorSearchAttributeDescription;
		}

		///<summary>
		///Vehicle Color
		///</summary>
		///<param name="vehicleColors">Vehicle Colors</param>
		public LicensePlateVehiclePropertyColorFilter(IReadOnlyDictionary<Guid, string> vehicleColors) : this()
		{
			SearchItems = vehicleColors;
		}

		/// <summary>
		/// Values are displayed unchanged, so the dictionary's strings are the visible labels.
		/// </summary>
		protected override string GetSearchItemStringValue(string searchItem)
		{
			return searchItem;
		}
	}


	/// <summary>
	/// Make filter; its name matches the result's vehicle make property.
	/// </summary>
	public class LicensePlateVehiclePropertyMakeFilter : MultiSelectionSearchFilter<string>
	{
		private static Guid _id = new Guid("ABB0E5E3-E0EA-44F3-8334-3741843080BA");

		private LicensePlateVehiclePropertyMakeFilter()
		{
			Id = _id;
			Name = Strings.LicensePlateVehiclePropertyMakeSearchAttributeName;
			Description = Strings.LicensePlateVehiclePropertyMakeSearchAttributeDescription;
		}

		///<summary>
		///Vehicle Make
		///</summary>
		///<param name="vehicleMakes">Vehicle Makes</param>
		public LicensePlateVehiclePropertyMakeFilter(IReadOnlyDictionary<Guid, string> vehicleMakes) : this()
		{
			// The dictionary is assigned directly, so entries come from whoever built it.
			SearchItems = vehicleMakes;
		}

		protected override string GetSearchItemStringValue(string searchItem)
		{
			return searchItem;
		}
	}


	/// <summary>
	/// Model filter; its name matches the result's vehicle model property.
	/// </summary>
	public class LicensePlateVehiclePropertyModelFilter : MultiSelectionSearchFilter<string>
	{
		private static Guid _id = new Guid("5B104B90-4B46-4C33-A38E-ED37D04DAF9B");

		private LicensePlateVehiclePropertyModelFilter()
		{
			Id = _id;
			Name = Strings.LicensePlateVehiclePropertyModelSearchAttributeName;
			Description = Strings.LicensePlateVehiclePropertyModelSearchAttributeDescription;
		}

		///<summary>
		///Vehicle Model
		///</summary>
		///<param name="vehicleModels">Vehicle Models</param>
		public LicensePlateVehiclePropertyModelFilter(IReadOnlyDictionary<Guid, string> vehicleModels) : this()
		{
			SearchItems = vehicleModels;
		}

		protected override string GetSearchItemStringValue(string searchItem)
		{
			return searchItem;
		}
	}

	/// <summary>
	/// Side filter; its name matches the result's vehicle side property.
	/// </summary>
	public class LicensePlateVehiclePropertySideFilter : MultiSelectionSearchFilter<string>
	{
		private static Guid _id = new Guid("63656024-B555-43F4-9FCA-8363414C0442");

		private LicensePlateVehiclePropertySideFilter()
		{
			Id = _id;
			Name = Strings.LicensePlateVehiclePropertySideSearchAttributeName;
			Description = Strings.LicensePlateVehiclePropertySideSearchAttributeDescription;
		}

		///<summary>
		///Vehicle Side
		///</summary>
		///<param name="vehicleSides">Vehicle Sides</param>
		public LicensePlateVehiclePropertySideFilter(IReadOnlyDictionary<Guid, string> vehicleSides) : this()
		{
			SearchItems = vehicleSides;
		}

		protected override string GetSearchItemStringValue(string searchItem)
		{
			return searchItem;
		}
	}

	/// <summary>
	/// Type filter; its name matches the result's vehicle type property.
	/// </summary>
	public class LicensePlateVehiclePropertyTypeFilter : MultiSelectionSearchFilter<string>
	{
		private static Guid _id = new Guid("526B005F-6CF2-4BBF-89E4-7C50B43D176D");

		private LicensePlateVehiclePropertyTypeFilter()
		{
			Id = _id;
			Name = Strings.LicensePlateVehiclePropertyTypeSearchAttributeName;
			Description = Strings.LicensePlateVehiclePropertyTypeSearchAttributeDescription;
		}

		///<summary>
		///Vehicle Type
		///</summary>
		///<param name="vehicleTypes">Vehicle Types</param>
		public LicensePlateVehiclePropertyTypeFilter(IReadOnlyDictionary<Guid, string> vehicleTypes) : this()
		{
			SearchItems = vehicleTypes;
		}

		/// <summary>
		/// As in the other four filters, the string itself is the label, so no lookup or formatting
		/// takes place.
		/// </summary>
		protected override string GetSearchItemStringValue(string searchItem)
		{
			return searchItem;
		}
	}
}
