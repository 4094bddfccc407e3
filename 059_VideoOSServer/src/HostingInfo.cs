/*
 * Returns the ids of hosted hardware that a stored procedure reports as not added. A private
 * component, created and disposed per call, runs that procedure.
 */
namespace VideoOS.Server
{
    using System.Collections.Generic;

    internal class HostingInfo
    {
        private sealed class HostingInfoComponent : VmoResourceComponent
        {
            internal HostingInfoComponent()
            {
            }

            /// <summary>
            /// Reads the first column of each row as a 32-bit integer. A null or non-integer value
            /// there throws, and no rows yields an empty array.
            /// </summary>
            internal int[] QueryHostedHardwareIdsNotAdded()
            {
                return base.Connection.ExecuteRetryable(() =>
                    {
                        List<int> hardwareIds = new List<int>();
                        base.PrepareStoredProcedure("query_hosted_hardware_not_added");
                        var reader = base.ExecuteReader();
                        while (reader.Read())
                        {
                            int hardwareId = reader.GetInt32(0);
                            hardwareIds.Add(hardwareId);
                        }

                        return hardwareIds.ToArray();
                    });
            }
        }

        /// <summary>
        /// Creates the component directly rather than through a factory. Each call uses and
        /// disposes its own instance.
        /// </summary>
        internal static int[] QueryHostedHardwareIdsNotAdded()
        {
            using (HostingInfoComponent component = new HostingInfoComponent())
            {
                return component.QueryHostedHardwareIdsNotAdded();
            }
        }
    }
}
