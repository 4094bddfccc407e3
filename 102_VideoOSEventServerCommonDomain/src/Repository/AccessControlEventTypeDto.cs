/*
 * Plain data shapes for an access control event type, identified by Guid and name, and the
 * categories it belongs to, held as an array.
 */
using System;

namespace VideoOS.EventServer.Common.Domain.Repository
{
    public class AccessControlEventTypeDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public AccessControlEventTypeCategoryDto[] AccessControlEventTypeCategories { get; set; }
    }
    public class AccessControlEventTypeCategoryDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
