/*
 * Reads and deletes rows that link a device, a recorder and a track, through two stored
 * procedures. Static helpers on the row type get a component from a data component factory, make
 * one call and dispose it. The nested component runs each procedure inside a retryable connection
 * call, and passes database exceptions to MapException before rethrowing them.
 */
namespace VideoOS.Server
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using VideoOS.Server.DataComponents;
    using VideoOS.Utilities.Database;

    internal class DeviceDataDistribution
    {
        internal sealed class DeviceDataDistributionComponent : VmoResourceComponent, IDeviceDataDistributionComponent, IDisposable
        {
            public DeviceDataDistributionComponent()
            {
            }

            /// <summary>
            /// Builds one DeviceDataDistribution per returned row. With no rows the result is an
            /// empty array, never null.
            /// </summary>
            public DeviceDataDistribution[] QueryDeviceDataDistribution(Guid? deviceId, Guid? recorderId, Guid? trackId)
            {
                try
                {
                    return base.Connection.ExecuteRetryable(() =>
                        {
                            // Preparing, binding and reading all happen inside the lambda, so any
                            // rerun by ExecuteRetryable starts from a newly prepared procedure
                            // rather than from parameters left by an earlier attempt.
                            base.PrepareStoredProcedure("query_device_data_distribution");
                            // The three ids are nullable here and are bound as given; the
                            // parameterless static overload passes null for all three.
                            base.BindGuidType("device_id", deviceId, true);
                            base.BindGuidType("recorder_id", recorderId, true);
                            base.BindUniqueIdentifier("track_id", trackId);
                            List<DeviceDataDistribution> list = new List<DeviceDataDistribution>();
                            DatabaseColumnBinder binder = new DatabaseColumnBinder("device_id");
                            DatabaseColumnBinder binder2 = new DatabaseColumnBinder("recorder_id");
                            DatabaseColumnBinder binder3 = new DatabaseColumnBinder("track_id");
                            DatabaseDataReader reader = base.ExecuteReader();
                            while (reader.Read())
                            {
                                // Device and recorder ids are read as strings and parsed. A value
                                // not in GUID form throws FormatException, and a null string
                                // throws ArgumentNullException. Neither is a DatabaseException, so
                                // MapException never sees them. The track id is read by GetGuid2
                                // instead.
                                DeviceDataDistribution item = new DeviceDataDistribution
                                {
                                    DeviceId = new Guid(binder.GetString(reader)),
                                    RecorderId = new Guid(binder2.GetString(reader)),
                                    TrackId = binder3.GetGuid2(reader)
                                };
                                list.Add(item);
                            }
                            return list.ToArray();
                        });
                }
                catch (DatabaseException exception)
                {
                    // MapException sees the error first. The bare throw then rethrows the original
                    // exception with its stack trace intact whenever MapException returns
                    // normally.
                    MapException(exception);
                    throw;
                }
            }

            public void DeleteDeviceDataDistribution(Guid recorderId, Guid trackId)
            {
                try
                {
                    base.Connection.ExecuteRetryable(() =>
                        {
                            base.PrepareStoredProcedure("delete_device_data_distribution");
                            base.BindGuidType("recorder_id", recorderId);
                            base.BindUniqueIdentifier("track_id", trackId);
                            base.ExecuteNonQuery();
                        });
                }
                catch (DatabaseException exception)
                {
                    // Same map-then-rethrow handling as the query path.
                    MapException(exception);
                    throw;
                }
            }
        }

        public Guid DeviceId { get; set; }

        public Guid TrackId { get; set; }

        public Guid RecorderId { get; set; }

        /// <summary>
        /// Filters by device and recorder only, passing null for the track. The using block
        /// disposes the component even when the query throws.
        /// </summary>
        public static DeviceDataDistribution[] QueryDeviceDataDistribution(IDataComponentFactory componentFactory, Guid deviceId, Guid recorderId)
        {
            using (IDeviceDataDistributionComponent component = componentFactory.CreateDeviceDataDistributionComponent())
            {
                return component.QueryDeviceDataDistribution(deviceId, recorderId, null);
            }
        }

        /// <summary>
        /// Passes null for every filter.
        /// </summary>
        public static DeviceDataDistribution[] QueryDeviceDataDistribution(IDataComponentFactory componentFactory)
        {
            using (IDeviceDataDistributionComponent component = componentFactory.CreateDeviceDataDistributionComponent())
            {
                return component.QueryDeviceDataDistribution(null, null, null);
            }
        }

        /// <summary>
        /// Deletes by recorder and track pair; the device id plays no part in the delete.
        /// </summary>
        public static void DeleteDeviceDataDistribution(IDataComponentFactory componentFactory, Guid recorderId, Guid trackId)
        {
            using (IDeviceDataDistributionComponent component = componentFactory.CreateDeviceDataDistributionComponent())
            {
                component.DeleteDeviceDataDistribution(recorderId, trackId);
            }
        }
    }
}
