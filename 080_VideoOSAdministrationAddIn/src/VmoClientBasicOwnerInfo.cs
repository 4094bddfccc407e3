/*
 * Wraps a server BasicOwnerInfo with read-only accessors and pass-through Update and Delete calls.
 * Update rolls back local edits if the object still reports pending changes afterward.
 */
using System;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class VmoClientBasicOwnerInfo
    {
        private readonly BasicOwnerInfo _basicOwnerInfo;

        public VmoClientBasicOwnerInfo(BasicOwnerInfo basicInfo)
        {
            _basicOwnerInfo = basicInfo;
        }

        public Guid Id
        {
            get { return _basicOwnerInfo.Id; }
        }

        public string Name
        {
            get { return _basicOwnerInfo.Name; }
        }

        public string Property
        {
            get { return _basicOwnerInfo.Property; }
        }

        public string Order
        {
            get { return _basicOwnerInfo.Order; }
        }

        /// <summary>
        /// Assigns all three fields and then commits them in one Update call.
        /// </summary>
        public void Update(string name, string property, string order)
        {
            try
            {
                _basicOwnerInfo.Property = property;
                _basicOwnerInfo.Name = name;
                _basicOwnerInfo.Order = order;                
                _basicOwnerInfo.Update();
            }
            finally
            {
                // Runs whether or not Update throws. If changes remain pending, for example after
                // a failed Update, Undo reverts them so the object doesn't keep half-applied
                // values. Any exception still propagates to the caller.
                if (_basicOwnerInfo.IsDirty)
                    _basicOwnerInfo.Undo();
            }
        }

        public void Delete()
        {
            _basicOwnerInfo.Delete();
        }
    }
}
