/*
 * Carries two flags about a communication link to event subscribers: whether it is connected and
 * whether data is arriving. The constructor sets both at once, but the setters stay public, so a
 * handler can change either value after the event is raised and any later handler sees the changed
 * value.
 */
using System;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// The comm status event args.
    /// </summary>
    public class CommStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the communication is connected.
        /// </summary>
        /// <value><c>true</c> if connected; otherwise, <c>false</c>.</value>
        public bool Connected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there is any incomming data from the communication.
        /// </summary>
        /// <value><c>true</c> if incomming data; otherwise, <c>false</c>.</value>
        public bool IncommingData { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Administration.Client.CommStatusEventArgs"/> class.
        /// </summary>
        /// <param name="connected">Connected.</param>
        /// <param name="incommingData">Incomming data.</param>
        public CommStatusEventArgs(bool connected, bool incommingData)
        {
            Connected = connected;
            IncommingData = incommingData;
        }

    }

}
