/*
 * Holds identity strings in a table whose Identity column the context indexes as unique.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Entities
{
    public class AdminIdentity
    {
        [Key]
        public int Id { get; set; }

        [Required]
        [MaxLength(450)]
        public string Identity { get; set; }
    }
}
