/*
 * Exposes REST endpoints under the systems route that read an access control system's
 * configuration, list its operationable elements, report unit states and execute commands. Each
 * action builds a parameters object from route, query or body values and hands it, with an
 * operation name and a lambda, to CallWithUserValidation from the base controller; the lambda gets
 * user ids and the parameters and turns the service result into a response DTO. The elements and
 * states actions both fetch the serialized configuration first and parse it with
 * AccessControlSystemManager, returning an empty response when none is stored.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.EventServer.AccessControl.Plugin.RestService.Dto;
using VideoOS.EventServer.AccessControl.Plugin.SoapService;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Controllers
{
	[OpenApiTag("AccessControl")]
	[Route("systems")]
	public class AccessControlSystemsController : AccessControlBaseController
	{
		/// <summary>
		/// Forwards every dependency unchanged to the base controller; this class keeps no state of
		/// its own.
		/// </summary>
		public AccessControlSystemsController(
			IUserAuthorization userAuthorization,
			AccessControlServiceImplementation service,
			ISessionCacheManager sessionCacheManager,
			IPerformanceCounter accessControlRequestsPerSec) :
			base(userAuthorization, service, sessionCacheManager, accessControlRequestsPerSec)
		{
		}

		[HttpGet("{systemId}/configuration")]
		public async Task<ActionResult<GetAccessControlConfigurationResponse>> GetAccessControlConfiguration(Guid systemId)
		{
			var parameters = new GetAccessControlSystemConfigurationParams()
			{
				AccessControlSystemId = systemId
			};

			return await CallWithUserValidation<GetAccessControlSystemConfigurationParams, GetAccessControlConfigurationResponse>
				(
					parameters,
					"GetAccessControlConfigurationAsync",
					(userIds, p) =>
					{
						// The system object and its serialized configuration go into the DTO as
						// they are, without parsing.
						var resp = _service.GetAccessControlSystemConfiguration(userIds, p);
						return new GetAccessControlConfigurationResponse()
						{
							Data = new ACConfigurationDto()
							{
								AccessControlSystem = resp.AccessControlSystem,
								SerializedConfiguration = resp.SerializedConfiguration
							}
						};
					}
				).ConfigureAwait(false);
		}


		[HttpGet("{systemId}/operationableElements")]
		public async Task<ActionResult<GetAccessControlOperationableElementsResponse>> GetAccessControlOperationableElements(Guid systemId)
		{
			var parameters = new GetAccessControlSystemConfigurationParams()
			{
				AccessControlSystemId = systemId
			};

			return await CallWithUserValidation<GetAccessControlSystemConfigurationParams, GetAccessControlOperationableElementsResponse>
				(
					parameters,
					"GetAccessControlOperationableElementsAsync",
					(userIds, p) =>
					{
						var resp = _service.GetAccessControlSystemConfiguration(userIds, p);
						// A null or empty serialized configuration skips parsing and returns a
						// response whose element list is left unset rather than empty.
						if(!string.IsNullOrEmpty(resp.SerializedConfiguration))
						{
							// Parses the configuration for the returned system's id with a SHA-1
							// provider strategy, then maps every element, whatever its type,
							// through FromAccessControlElement.
							var allElements = new AccessControlSystemManager(resp.AccessControlSystem.Id, resp.SerializedConfiguration, new Sha1ProviderStrategy()).GetAccessControlElements();
							return new GetAccessControlOperationableElementsResponse()
							{
								ACOperationableElementDTOList = allElements.Select(GetAccessControlOperationableElementsResponse.ACOperationableElementDTO.FromAccessControlElement).ToList()
							};
						}

						return new GetAccessControlOperationableElementsResponse();
					}
				).ConfigureAwait(false);
		}

		[HttpGet("{systemId}/states")]
		public async Task<ActionResult<GetAccessControlStatesResp>> GetStates(Guid systemId)
		{
			var parameters = new GetAccessControlSystemConfigurationParams()
			{
				AccessControlSystemId = systemId
			};

			return await CallWithUserValidation<GetAccessControlSystemConfigurationParams, GetAccessControlStatesResp>
				(
					parameters,
					"GetStatesAsync",
					(userIds, p) =>
					{
						var resp = _service.GetAccessControlSystemConfiguration(userIds, p);
						if (!string.IsNullOrEmpty(resp.SerializedConfiguration))
						{
							// Keeps only AccessControlUnit elements and only their ids, so the
							// states request names every unit of the system; a system with no
							// units gives an empty array.
							var allElements = new AccessControlSystemManager(resp.AccessControlSystem.Id, resp.SerializedConfiguration, new Sha1ProviderStrategy()).GetAccessControlElements()
								.OfType<AccessControlUnit>().Select(acu => acu.Id).ToArray();
							// The states call uses the route's systemId together with the unit id
							// array just built.
							var statesResp = AccessControlServiceImplementation.GetStates(new GetStatesParams {AccessControlSystemId = systemId, AccessControlOperationableInstanceIds = allElements});
							return new GetAccessControlStatesResp
							{
								AccessControlStates = statesResp.AccessControlStates.ToList()
							};
						}

						return new GetAccessControlStatesResp();
					}
				).ConfigureAwait(false);
		}

		[HttpGet("{systemId}/states/{operationableInstanceId}")]
		public async Task<ActionResult<GetAccessControlStatesResp>> GetState(Guid systemId, Guid operationableInstanceId)
		{
			// Wraps the single route instance id in a one-element array so the same GetStates call
			// serves one element; no configuration is fetched first, unlike GetStates above.
			var parameters = new GetStatesParams
			{
				AccessControlSystemId = systemId,
				AccessControlOperationableInstanceIds = new []{operationableInstanceId}
			};

			// The operation name here is nameof(GetState), while the other actions pass fixed
			// strings.
			return await CallWithUserValidation<GetStatesParams, GetAccessControlStatesResp>
				(
					parameters,
					nameof(GetState),
					(userIds, p) =>
					{
						var statesResp = AccessControlServiceImplementation.GetStates(parameters);
						return new GetAccessControlStatesResp
						{
							AccessControlStates = statesResp.AccessControlStates.ToList()
						};
					}	
				).ConfigureAwait(false);
		}
		
		[HttpPost("{systemId}/commands/{commandId}/execute")]
		public async Task<ActionResult<PostExecuteCommandResponse>> PostExecuteCommandAsync(Guid systemId, Guid commandId,
			[FromQuery] string language, [FromBody] PostExecuteCommandBody parameters)
		{
			// Both ids come from the route and the instance id from the request body; the language
			// query value becomes Culture, which stays null when the query has no language.
			var p = new ExecuteCommandParams
			{
				AccessControlCommandTypeId = commandId,
				AccessControlOperationableInstanceId = parameters.AccessControlOperationableInstanceId,
				AccessControlSystemId = systemId,
				Culture = language
			};

			return await CallWithUserValidation<ExecuteCommandParams, PostExecuteCommandResponse>
				(
					p,
					"PostExecuteCommand",
					(userIds, par) =>
					{
						// Only Executed and ErrorMessage from AccessControlCommandResult reach the
						// caller; the rest of the service response is not returned.
						var resp = AccessControlServiceImplementation.ExecuteCommand(userIds, par);
						return new PostExecuteCommandResponse
						{
							Data = new ExecuteCommandResponse
							{
								Executed = resp.AccessControlCommandResult.Executed,
								ErrorMessage = resp.AccessControlCommandResult.ErrorMessage
							}
						};
					}).ConfigureAwait(false);
		}
	}
}
