/*
 * Query options for posting an event; the only option controls rule triggering.
 */
using Microsoft.AspNetCore.Mvc;

using System;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class PostEventQuery
    {
        /// <summary>
        /// Defaults to true when triggerRules is absent; Obsolete makes the compiler warn wherever
        /// this property is used.
        /// </summary>
        [FromQuery(Name = "triggerRules")]
        [Obsolete("This attribute is not protected by the DRARIVEL compatibility and stability standards and can be removed at any time.")]
        public bool TriggerRules { get; set; } = true;
    }
}
