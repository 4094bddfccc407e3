/*
 * Request body for creating a user. Id is optional but is checked by IsGuid, and UserName is
 * required and checked by DisallowCharacter with ?, /, [, ] and backslash. CanChangePassword
 * defaults to true.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VideoOS.IdentityServer.Attributes;

namespace VideoOS.IdentityServer.Model.Requests
{
    public class UserForCreationModel
    {
        [IsGuid]
        public string Id { get; set; }

        [Required]
        [DisallowCharacter('?', '/', '[', ']', '\\')]
        public string UserName { get; set; }

        public string Password { get; set; }

        public string Description { get; set; }
        public bool CanChangePassword { get; set; } = true;
        public bool ForcePasswordChange { get; set; }
        public DateTimeOffset? LockoutEnd { get; set; }
    }
}
