/*
 * Adapts a VmoClientBasicOwnerInfo to IBasicOwnerInfo. It exposes Name as Tag and Property as
 * Value, and forwards Update and Delete to the wrapped object.
 */
using System;

namespace VideoOS.Administration.AddIn
{
    using VideoOS.Management.VmoClient;

    public class ClientBasicOwnerInfo : IBasicOwnerInfo
    {
        private VmoClientBasicOwnerInfo _vmoClientBasicOwnerInfo;

        public ClientBasicOwnerInfo(VmoClientBasicOwnerInfo vmoClientBasicInfo)
        {
            _vmoClientBasicOwnerInfo = vmoClientBasicInfo;
        }

        public Guid Id
        {
            get { return _vmoClientBasicOwnerInfo.Id; }
        }

        public string Tag
        {
            get { return _vmoClientBasicOwnerInfo.Name; }
        }

        public string Value
        {
            get { return _vmoClientBasicOwnerInfo.Property; }
        }

        public string Order
        {
            get { return _vmoClientBasicOwnerInfo.Order; }
        }

        /// <summary>
        /// Arguments pass through in the same order, so tag lands in the wrapped Name and value in
        /// Property.
        /// </summary>
        public void Update(string tag, string value,string order)
        {
            _vmoClientBasicOwnerInfo.Update(tag, value, order);
        }

        public void Delete()
        {
            _vmoClientBasicOwnerInfo.Delete();
        }
    }
}
