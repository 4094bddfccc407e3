/*
 * Repository contract with Id, Name, Note, raw byte data and properties, convertible to
 * RepositoryData; it carries no audit or authorization contract.
 */
using System;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Repository;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Repositories
{
    public interface IRepository : IProperties, IWcfObjectConvertible<RepositoryData>
    {
        Guid Id { get; set; }
        string Name { get; set; }
        string Note { get; set; }
        byte[] Data { get; set; }
    }
}
