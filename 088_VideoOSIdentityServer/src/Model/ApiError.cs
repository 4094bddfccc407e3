using Microsoft.AspNetCore.Identity;

namespace VideoOS.IdentityServer.Model
{
    /// <summary>
    /// One error of an API reply: a code the clients match on and a description.
    /// </summary>
    public class ApiError
    {
        public ApiError()
        {
        }

        public ApiError(string code, string description)
        {
            Code = code;
            Description = description;
        }

        public ApiError(IdentityError error)
            : this(error.Code, error.Description)
        {
        }

        public string Code { get; set; }

        public string Description { get; set; }
    }
}
