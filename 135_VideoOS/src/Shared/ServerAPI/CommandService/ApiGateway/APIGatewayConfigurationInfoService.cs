using System.Net.Http;
using System.ServiceModel.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using VideoOS.Shared.SDK.Common.REST.Query;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
}
