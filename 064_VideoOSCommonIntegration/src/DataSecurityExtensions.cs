using VideoOS.Common.Interfaces.Recorder;
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Handling Extensions / plugins for Datasecurity
    /// </summary>
    public class DataSecurityExtensions : IDataSecurityExtension
    {
        /// <summary>
        /// The list is held by reference, so changes made by whoever passed it in show up here.
        /// </summary>
        private List<IDataSecurityExtension> dataSecurityExtensions;

        internal DataSecurityExtensions(List<IDataSecurityExtension> dataSecurityExtensions)
        {
            this.dataSecurityExtensions = dataSecurityExtensions;
        }

        /// <summary>
        /// Call this method when connection to recorder has be established
        /// </summary>
        public void ConnectionEstablished()
        {
            // Every extension is notified in order, and an exception from one stops the rest.
            foreach (IDataSecurityExtension dataSecurityExtension in dataSecurityExtensions)
            {
                dataSecurityExtension.ConnectionEstablished();
            }
        }

        /// <summary>
        /// Call this method when connection to recorder has been closed
        /// </summary>
        public void ConnectionTerminated()
        {
            foreach (IDataSecurityExtension dataSecurityExtension in dataSecurityExtensions)
            {
                dataSecurityExtension.ConnectionTerminated();
            }
        }

        /// <summary>
        /// This method is called to determine if the current user have the role(s) sufficient to get access to live yes / no.
        /// </summary>
        /// <param name="roleIds">An array of roles that the current user has</param>
        /// <param name="time">A current DateTime</param>
        /// <returns>True if every extension allows access</returns>
        public bool IsAllowedLive(Guid[] roleIds, DateTime time)
        {
            bool result = true;
            foreach (IDataSecurityExtension dataSecurityExtension in dataSecurityExtensions)
            {
                // Short-circuits: after the first denial, later extensions are not asked. An empty
                // list allows access.
                result = result && dataSecurityExtension.IsAllowedLive(roleIds, time);
            }
            return result;
        }

        /// <summary>
        /// This method is called to determine if the current user have the role(s) sufficient to get access to playback yes / no.
        /// </summary>
        /// <param name="roleIds">An array of roles that the current user has</param>
        /// <param name="startTime">When playback should start</param>
        /// <param name="stopTime">When playback should stop</param>
        /// <returns>True if every extension allows access</returns>
        public bool IsAllowedBrowse(Guid[] roleIds, DateTime startTime, DateTime stopTime)
        {
            bool result = true;
            foreach (IDataSecurityExtension dataSecurityExtension in dataSecurityExtensions)
            {
                // Same rule as live access: the first denial ends the checks and an empty list
                // grants access.
                result = result && dataSecurityExtension.IsAllowedBrowse(roleIds, startTime, stopTime);
            }
            return result;
        }
    }
}
