/*
 * Data service over DataModel that exposes the "Views" entity set for reading only, using OData
 * protocol version 2.
 */
using System.Data.Services;
using System.Data.Services.Common;
using VideoOS.Mobile.Log;

namespace VideoOS.Mobile.Server.Service.DataItem
{
    public class ODataService : DataService<DataModel>
    {
        // This method is called only once to initialize service-wide policies.
        public static void InitializeService(DataServiceConfiguration config)
        {
            // AllRead permits reading single entities and whole sets, but no writes.
            config.SetEntitySetAccessRule("Views", EntitySetRights.AllRead);
            config.DataServiceBehavior.MaxProtocolVersion = DataServiceProtocolVersion.V2;
        }
    }
}
