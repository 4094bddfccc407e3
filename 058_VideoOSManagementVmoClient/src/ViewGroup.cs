using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class is used for structural purposes, to make a distinction between
    /// public and private/user view groups.
    /// </summary>
    [EntityName("ViewGroup")]
    public abstract class ViewGroup : ServerGroup
    {
        #region Constructors

        ///<summary>
        ///Constructor.
        ///</summary>
        internal ViewGroup(String internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) : base(internalId, objectProperties, relations, repositories, isInitialized) { } 
        #endregion
    }
}
