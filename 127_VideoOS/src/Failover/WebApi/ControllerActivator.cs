/*
 * Creates Web API controllers for the failover REST API. Only FailoverStatusController is built,
 * as a new instance per call, and null is returned for any other controller type.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

namespace VideoOS.Failover.WebApi
{
    /// <summary>
    /// Activator for the Http Controllers
    /// </summary>
    internal sealed class ControllerActivator : IHttpControllerActivator
    {
        public IHttpController Create(HttpRequestMessage request, HttpControllerDescriptor controllerDescriptor,
            Type controllerType)
        {
            if (controllerType == typeof(FailoverStatusController)) 
                return new FailoverStatusController();
            return null;
         }
    }
}
