/*
 * Presents the management server's basic owner information as an IBasicOwnerInfo collection. Each
 * server entry is wrapped first in VmoClientBasicOwnerInfo and then in ClientBasicOwnerInfo.
 * Lookups query the server's collection on every call and build fresh wrappers. Enumeration sorts
 * a snapshot by Order. A static validator checks candidate names before creation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    using VideoOS.Management.VmoClient;

    public class ClientBasicOwnerInfoCollection : IBasicOwnerInfoCollection
    {
        private ManagementServer _vmoServer;

        public ClientBasicOwnerInfoCollection(ManagementServer vmoServer)
        {
            _vmoServer = vmoServer;
        }

        /// <summary>
        /// Returns null instead of throwing when the id is not on the server.
        /// </summary>
        public IBasicOwnerInfo this[Guid id]
        {
            get
            {
                if (_vmoServer.BasicOwnerInformation.Contains(id))
                    return new ClientBasicOwnerInfo(new VmoClientBasicOwnerInfo(_vmoServer.BasicOwnerInformation[id]));
                return null;
            }
        }

        public bool Contains(Guid id)
        {
            if (_vmoServer.BasicOwnerInformation.Contains(id))
                return true;
            return false;
        }
        /// <summary>
        /// Builds a snapshot list at call time, so later server changes don't show in an enumerator
        /// already returned.
        /// </summary>
        public IEnumerator<IBasicOwnerInfo> GetEnumerator()
        {
            var vmoBasicList = new List<VmoClientBasicOwnerInfo>();
            var basicList = new List<ClientBasicOwnerInfo>();
            foreach (var bi in _vmoServer.BasicOwnerInformation)
            {
                vmoBasicList.Add(new VmoClientBasicOwnerInfo(bi));
            }
            foreach (var vmoBasicInfo in vmoBasicList)
            {
                basicList.Add(new ClientBasicOwnerInfo(vmoBasicInfo));
            }

            // Order is a string and uses the default string comparer, so "10" sorts before "2".
            basicList = basicList.OrderBy(c => c.Order).ToList();
            return basicList.GetEnumerator();

        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
       
        /// <summary>
        /// Creates the entry on the server and then re-reads it by id. It throws ArgumentException
        /// if the server does not then contain that id.
        /// </summary>
        public IBasicOwnerInfo CreateBasicOwnerInfo(Guid id, string name, string property,string order)
        {            
            var basicOwnerInfo = new BasicOwnerInfo(_vmoServer, id, name, property, order);
            basicOwnerInfo.Create();
            if (!_vmoServer.BasicOwnerInformation.Contains(id))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Site Info {0} already exists", name));
            }                   
            return new ClientBasicOwnerInfo(new VmoClientBasicOwnerInfo(_vmoServer.BasicOwnerInformation[id]));            
        }

        /// <summary>
        /// On success the out value stays Unknown. The checks run in order: empty, longer than 256
        /// characters, then forbidden characters. "a/b" therefore yields IllegalCharacters, and a
        /// 300-character name yields NameTooLong even if it also has a forbidden character.
        /// </summary>
        public static bool ValidateBasicOwnerInfo(string name, out EnumNewBasicInfoErrorMessage errorMessageEnum)
        {
            errorMessageEnum = EnumNewBasicInfoErrorMessage.Unknown;

            if (string.IsNullOrEmpty(name))
            {
                errorMessageEnum = EnumNewBasicInfoErrorMessage.NameCannotBeEmpty;
                return false;
            }

            if (name.Length > 256)
            {
                errorMessageEnum = EnumNewBasicInfoErrorMessage.NameTooLong;
                return false;
            }

            // Check for "illegal" Uri characters:
            char[] illegalChars = new char[] { '?', '/', '#', '[', ']', '{', '}', '\\' };

            for (int i = 0; i < illegalChars.Length; i++)
            {
                if (name.ToCharArray().Contains(illegalChars[i]))
                {
                    errorMessageEnum = EnumNewBasicInfoErrorMessage.IllegalCharacters;
                    return false;
                }
            }

            return true;
        }
    }
}
