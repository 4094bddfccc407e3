/*
 * Builds resource components: CreateComponent instantiates the requested type and initializes it
 * with the request context before returning it; the start and stop hooks do nothing.
 */
using System;

using Microsoft.Data.SqlClient;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Service creating resource components.
	/// </summary>
	/// <seealso cref="VideoOS.Management.Server.IGeminiServerService" />
	internal sealed class GeminiResourceManagerService : IGeminiServerService
	{
		internal TComponent CreateComponent<TComponent>(IGeminiRequestContext requestContext) where TComponent : GeminiResourceComponent
		{
			TComponent cComp = Activator.CreateInstance<TComponent>();
			// Initialize runs before the return, so callers never get a component that is not
			// bound to requestContext.
			cComp.Initialize(requestContext);

			return cComp;
		}

        void IGeminiServerService.StartService(IGeminiRequestContext requestContext)
        {
        }

        void IGeminiServerService.StopService(IGeminiRequestContext requestContext)
        {
        }
    }
}
