/*
 * Carries paging input for list queries: Top must be at least 1 and Skip at least 0, and both are
 * required, so model validation rejects a missing value.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.ResourceParameters
{
    public class PaginationParameters
    {
        public PaginationParameters()
        {
        }

        public PaginationParameters(int skip, int top)
        {
            Skip = skip;
            Top = top;
        }

        [Required]
        [Range(1, int.MaxValue)]
        public int? Top { get; set; }

        [Required]
        [Range(0, int.MaxValue)]
        public int? Skip { get; set; }
    }
}
