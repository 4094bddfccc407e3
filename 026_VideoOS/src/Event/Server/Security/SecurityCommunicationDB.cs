/*
 * Answers permission checks for one server by asking the user repository, passing the server id
 * given at construction to each call. Both CheckAccess overloads first require the user to exist
 * for that server and throw otherwise. They then send only the string part of each device tuple as
 * the object id, and the Guid part is unused. Close has nothing to release.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Security;

namespace VideoOS.Event.Server.Security
{
    internal class SecurityCommunicationDB : ISecurityCommunication
    {
        private readonly IUserRepository _userRepository;
        private readonly Guid _serverId;

        public SecurityCommunicationDB(IUserRepository userRepository, Guid serverId)
        {
            _userRepository = userRepository ?? throw new ArgumentNullException(nameof(userRepository));
            _serverId = serverId;
        }

        public void Close()
        {
            
        }

        public bool CheckAccess(Tuple<string, Guid> device, IUser user)
        {
            if (!_userRepository.UserExists(user, _serverId))
            {
                throw new Exception("Unknown user, unable to check permission");
            }

            // A one-item array is sent and element 0 of the returned list is the answer.
            return _userRepository.GetIsPermittedByObjectList(new[] {device.Item1}, user, _serverId)[0];
        }

        public bool[] CheckAccess(Tuple<string, Guid>[] devices, IUser user)
        {
            if (!_userRepository.UserExists(user, _serverId))
            {
                throw new Exception("Unknown user, unable to check permission");
            }

            var devicesInternalIds = new List<string>();
            foreach (var device in devices)
            {
                devicesInternalIds.Add(device.Item1);
            }

            return _userRepository.GetIsPermittedByObjectList(devicesInternalIds.ToArray(), user, _serverId);
        }

        public IUser ReadIdentity(string userName)
        {
            return _userRepository.ReadIdentity(userName, _serverId);
        }
    }
}
