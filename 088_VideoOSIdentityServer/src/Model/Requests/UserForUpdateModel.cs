/*
 * Request body for updating a user. The nullable flags and LockoutEnd stay null when the request
 * omits them, which keeps them distinct from an explicit false.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Model.Requests
{
    public class UserForUpdateModel
    {
        public string Description { get; set; }
        public string Password { get; set; }

        public bool? CanChangePassword { get; set; }

        public DateTimeOffset? LockoutEnd { get; set; }

        public bool? ForcePasswordChange { get; set; }
    }
}
