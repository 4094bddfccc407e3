/*
 * Exposes door-control operations on a device endpoint at a base URI, authenticated with a user
 * name and password. The base ClientWrapper receives the constructor arguments, and CreateClient
 * supplies the configured DoorControlPortClient. Each public method hands a Begin/End operation
 * pair to the base's CallWithRetryAsync and awaits it. GetDoorsAsync pages through the door list,
 * while the other methods each send one command or query for a single door token.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.PriteTia.Communication.Pacs;
using System.ServiceModel.Description;

namespace VideoOS.PriteTia.Communication.Clients
{
    public class DoorControlClientWrapper : ClientWrapper<DoorControlPortClient, DoorControlPort>
    {
        public DoorControlClientWrapper(Uri baseUri, string userName, string password) : base(baseUri, userName, password) { }

        /// <summary>
        /// The nested initializers change the new client's existing ChannelFactory endpoint and
        /// credentials rather than replacing them, and Behaviors = { ... } adds FaultDetailBehavior
        /// to the behaviors already there.
        /// </summary>
        protected override DoorControlPortClient CreateClient()
        {
            return new DoorControlPortClient(new VapixBinding(), new VapixEndpoint(BaseUri))
            {
                ChannelFactory =
                {
                    Endpoint =
                    {
                        Behaviors = { new FaultDetailBehavior() }
                    }
                },
                ClientCredentials = {UserName = {UserName = UserName, Password = Password}}
            };
        }

        /// <summary>
        /// Builds the full list by requesting pages of up to 100 doors and following each
        /// response's NextStartReference. For example, pages of 100, 100 and 50 doors, where only
        /// the first two carry a reference, make three requests and return 250 doors.
        /// </summary>
        public async Task<IEnumerable<Door>> GetDoorsAsync()
        {
            var doorList = new List<Door>();
            // A null start reference asks for the first page.
            string nextStartReference = null;
            do
            {
                var request = new GetDoorListRequest(100, nextStartReference);
                var response = await CallWithRetryAsync<GetDoorListResponse>(c => (callback, state) => c.BeginGetDoorList(request, callback, state), c => result => c.EndGetDoorList(result));
                // A page with no doors comes back with a null Door array, which adds nothing.
                if (response.Door != null)
                {
                    doorList.AddRange(response.Door);
                }
                // A null or empty reference ends the loop, so a device that always returns a
                // reference keeps this loop running.
                nextStartReference = response.NextStartReference;
            } while (!string.IsNullOrEmpty(nextStartReference));

            return doorList;
        }

        /// <summary>
        /// Returns the DoorState produced by EndGetDoorState for the given token.
        /// </summary>
        public async Task<DoorState> GetDoorStateAsync(string token)
        {
            return await CallWithRetryAsync<DoorState>(c => (callback, state) => c.BeginGetDoorState(token, callback, state), c => result => c.EndGetDoorState(result));
        }

        /// <summary>
        /// This and the other single-door commands below share one pattern. Each returns once the
        /// End call completes and passes the same fixed extra arguments along with the token.
        /// </summary>
        public async Task LockDoorAsync(string token)
        {
            await CallWithRetryAsync(c => (callback, state) => c.BeginLockDoor(token, "", null, callback, state), c => result => c.EndLockDoor(result));
        }

        public async Task UnlockDoorAsync(string token)
        {
            await CallWithRetryAsync(c => (callback, state) => c.BeginUnlockDoor(token, "", null, callback, state), c => result => c.EndUnlockDoor(result));
        }

        public async Task AccessDoorAsync(string token)
        {
            // Unlike the other commands, AccessDoor takes a request object, built here with the
            // token, false and null for the remaining fields.
            var request = new AccessDoorRequest(token, false, null, null, null, null);
            await CallWithRetryAsync(c => (callback, state) => c.BeginAccessDoor(request, callback, state), c => result => c.EndAccessDoor(result));
        }

        public async Task DoubleLockDoorAsync(string token)
        {
            await CallWithRetryAsync(c => (callback, state) => c.BeginDoubleLockDoor(token, "", null, callback, state), c => result => c.EndDoubleLockDoor(result));
        }

        public async Task BlockDoorAsync(string token)
        {
            await CallWithRetryAsync(c => (callback, state) => c.BeginBlockDoor(token, "", null, callback, state), c => result => c.EndBlockDoor(result));
        }

        public async Task ReleaseDoorAsync(string token)
        {
            await CallWithRetryAsync(c => (callback, state) => c.BeginReleaseDoor(token, "", null, callback, state), c => result => c.EndReleaseDoor(result));
        }

        public async Task LockDownDoorAsync(string token)
        {
            await CallWithRetryAsync(c => (callback, state) => c.BeginLockDownDoor(token, "", null, callback, state), c => result => c.EndLockDownDoor(result));
        }

        public async Task LockDownReleaseDoorAsync(string token)
        {
            await CallWithRetryAsync(c => (callback, state) => c.BeginLockDownReleaseDoor(token, "", null, callback, state), c => result => c.EndLockDownReleaseDoor(result));
        }

        public async Task LockOpenDoorAsync(string token)
        {
            await CallWithRetryAsync(c => (callback, state) => c.BeginLockOpenDoor(token, "", null, callback, state), c => result => c.EndLockOpenDoor(result));
        }

        public async Task LockOpenReleaseDoorAsync(string token)
        {
            await CallWithRetryAsync(c => (callback, state) => c.BeginLockOpenReleaseDoor(token, "", null, callback, state), c => result => c.EndLockOpenReleaseDoor(result));
        }
    }
}
