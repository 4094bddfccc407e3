/*
 * Handles a recording server's report of its drivers: the posted list is reduced to a map from
 * driver GUID to driver number, and the communication manager merges that map into the stored
 * table. The merged, complete table is returned to the caller. Database concurrency and server
 * service failures are both turned into a 500 response carrying the exception.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.Http;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.WebApi.Models.Server;

using VideoOS.Server.RecorderCommunication;


namespace VideoOS.Server.WebApi
{
	[RoutePrefix("api/recorders/{serviceid:guid}/drivers")]
	public sealed class DriverController : ApiController
	{
		#region Fields

		private readonly IRecorderCommManager _communicationManager;

        #endregion

        internal DriverController(IRecorderCommManager communicationManager)
        {
            this._communicationManager = communicationManager;
        }

        #region WebApi

        /// <summary>
        /// Update mapping table of driver GUID to driver number, and return complete mapping table
        /// </summary>
        /// <param name="serviceId">The recorder ID</param>
        /// <param name="model">List of driver models</param>
        /// <returns>OK with IDictionary</returns>
        [HttpPost]
        [Route("updatedrivernumbers")]
        public IHttpActionResult UpdateDriverNumbers(Guid serviceId, [FromBody] DriverListModel model)
		{
            if (model == null)
            {
                return BadRequest();
            }

            Dictionary<Guid, int> receivedDrivers = new Dictionary<Guid, int>();
            foreach (DriverModel driverModel in model.Drivers)
            {
                // The first entry for a GUID wins: for the list [A→3, A→7] the map holds A→3 and a
                // warning is logged for the second entry.
                if (receivedDrivers.ContainsKey(driverModel.DriverId))
                {
                    RecorderCommManager.Logger.LogWarning("Duplicate driver ID received from Recorder - second instance will be ignored: {DriverId}", driverModel.DriverId);
                }
                else
                {
                    receivedDrivers.Add(driverModel.DriverId, driverModel.DriverNumber);
                }
            }

			IDictionary<Guid, int> mergedDriverNumbers = null;
			try
			{
				// The returned dictionary is the merged table, not the map just received, so it
				// can include drivers the recorder did not send.
				mergedDriverNumbers = _communicationManager.UpdateDrivers(serviceId, receivedDrivers);
			}
			catch (DatabaseConcurrencyException ce)
			{
				return InternalServerError(ce);
			}
			catch (ServerServiceException sse)
			{
				return InternalServerError(sse);
			}

			return Ok(mergedDriverNumbers);
		}
		#endregion
	}
}
