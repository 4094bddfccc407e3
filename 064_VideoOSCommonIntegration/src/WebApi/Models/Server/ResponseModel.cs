/*
 * Base for the server responses, each carrying a token marked RequiredNonemptyGuid.
 */
using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ResponseModel
    {
        [RequiredNonemptyGuid]
        public Guid Token { get; set; }
    }
}
