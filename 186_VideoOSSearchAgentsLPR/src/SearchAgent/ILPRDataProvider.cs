/*
 * Supplies the choices an LPR search can filter by: license plate lists, country codes, vehicle
 * makes, models, colors and sides, and video sources. It extends IDisposable, so callers dispose
 * the provider when finished.
 */
using System;
using System.Collections.Generic;
using VideoOS.LPR.Common.Communication;
using VideoOS.LPR.Common.Communication.Info;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
    public interface ILPRDataProvider : IDisposable
    {
        ICollection<ListModel> GetLicensePlateListsParams();

        ICollection<string> GetCountryCodes();

        ICollection<string> GetVehiclePropertyTypes();

        ICollection<string> GetVehiclePropertyMakes();

        ICollection<string> GetVehiclePropertyModels();

        ICollection<string> GetVehiclePropertyColors();

        ICollection<string> GetVehiclePropertySides();

        ICollection<VideoSourceInfo> GetVideoSources();
    }
}
