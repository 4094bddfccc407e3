using System;
using System.Collections.Generic;
using VideoOS.EventServer.Communication.Data;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication
{
    /// <summary>
    /// Handler for events carrying a recorder configuration.
    /// </summary>
    public delegate void ConfigHostEventHandler(object sender, ConfigHost configHost);

    // IImageServerClient (a recording server's image server client) is 279's
    // VideoOS.EventServer.Common.Infrastructure.Communication.IImageServerClient, which the server
    // controller hands out and the image server clients here implement.
}
