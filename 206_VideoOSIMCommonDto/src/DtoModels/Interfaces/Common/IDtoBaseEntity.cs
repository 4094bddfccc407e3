using System;

namespace VideoOS.IM.Common.Dto.DtoModels.Interfaces.Common
{
    /// <summary>
    /// Base of the DTO items: the database identificator and the audit fields of an entity.
    /// </summary>
    public interface IDtoBaseEntity
    {
        long Id { get; set; }
        DateTime? TimeCreated { get; set; }
        string CreatedUserId { get; set; }
        DateTime? TimeModified { get; set; }
        string ModifiedUserId { get; set; }
        string SystemString { get; set; }
        string CreatedUserName { get; set; }
        string ModifiedUserName { get; set; }
    }
}
