/*
 * Marks entities that carry creation and last-modification timestamps as DateTime values.
 */
using System;

namespace VideoOS.IdentityServer.Entities
{
    interface IModifiedAware
    {
        DateTime CreatedDate { get; set; }
        DateTime ModifiedDate { get; set; }
    }
}
