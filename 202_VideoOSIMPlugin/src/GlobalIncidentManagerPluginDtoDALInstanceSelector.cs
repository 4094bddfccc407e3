/*
 * Lazily fetches and caches the list of dynamical data types and options from a data-access layer
 * produced by a static factory delegate. Clearing the cache makes the next read fetch again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Service.Abstractions;

namespace VideoOS.IM.Plugin
{
	public class GlobalIncidentManagerPluginDtoDALInstanceSelector
	{
		/// <summary>
		/// Must be set before the property is read; while null, the getter returns null.
		/// </summary>
		public static Func<ADtoDAL> GetDtoDALImplementation;

		private static List<DtoDynamicalDataTypesAndOptions> _AllAvailableDynamicalDataOptions;
		public static List<DtoDynamicalDataTypesAndOptions> AllAvailableDynamicalDataOptions
		{
			get
			{
				if (_AllAvailableDynamicalDataOptions == null && GetDtoDALImplementation != null)
				{
					var dal = GetDtoDALImplementation.Invoke();
					if (dal != null)
					{
						// A failed or empty response leaves the cache null, so the next read tries
						// again.
						var response = (DtoDynamicalDataTypesAndOptionsListResponse)dal.GetDynamicalDataTypesAndOptionsDAL()?.GetList();
						if (response != null && response.Success && response.Value != null)
						{
							_AllAvailableDynamicalDataOptions = response.Value.ToList();
						}
					}
				}

				return _AllAvailableDynamicalDataOptions;
			}
		}

		public void ResetAndReloadAllAvailableOptions()
		{
			// Although an instance method, it clears the static cache shared by all callers.
			_AllAvailableDynamicalDataOptions = null;
		}
	}
}
