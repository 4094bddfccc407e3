/*
 * Gets a connected VMO client from the factory, loads the command's devices by id, and builds a
 * bookmark-type marked data reference for them. It then creates a bookmark marked data item whose
 * id is a new GUID string. The finally block hands the client back to the factory, whether
 * creation succeeds or fails. Failures other than out-of-memory are logged as warnings and
 * returned to the caller as an exception response instead of being thrown.
 */
using System;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Management.Common;
using Vmo = VideoOS.Management.VmoClient;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Creates a bookmark (from a rule or a recording server) on the given devices through the
    /// server's own VMO client: a marked data reference for the devices, then a bookmark from the
    /// trigger time less the time before to the trigger time plus the time after.
    /// </summary>
    internal sealed class AddBookmarkCommandHandler : ICommandHandler
    {
        private readonly IVmoClientFactory _vmoClientFactory;

        public AddBookmarkCommandHandler(IVmoClientFactory vmoClientFactory)
        {
            _vmoClientFactory = vmoClientFactory ?? throw new ArgumentNullException(nameof(vmoClientFactory));
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Unlike the other handlers, this one neither checks nor uses the state argument.
            AddBookmarkCommand cmd = command as AddBookmarkCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            // Declared outside the try so the finally block can release it; if getting a client
            // throws, it stays null and nothing is released.
            VmoClientsPool.VmoTimedClient client = null;
            try
            {
                client = _vmoClientFactory.GetConnectedClient();
                // A null id list is replaced by an empty array, so the lookup always receives an
                // array.
                Vmo.Device[] devices = client.Repositories.GetObjectsByIds<Vmo.Device>(cmd.DeviceIds ?? new Guid[0], false);
                Vmo.MarkedDataReference reference = client.ManagementServer.CreateMarkedDataReference(devices, false, MarkedDataDefinitions.MarkedDataTypes.Bookmark);
                // The span runs from the trigger time minus the time before to the trigger time
                // plus the time after. For example, a trigger at 10:00:00 with 5 s before and 10 s
                // after gives 09:59:55 to 10:00:10, tagged at 10:00:00.
                var bookmark = new Vmo.MarkedData(Guid.NewGuid().ToString(), reference)
                {
                    Header = cmd.Header,
                    Description = cmd.Description,
                    MarkedDataType = MarkedDataDefinitions.MarkedDataTypes.Bookmark,
                    TagTime = cmd.TimeTrigged,
                    StartTime = cmd.TimeTrigged - cmd.TimeBefore,
                    EndTime = cmd.TimeTrigged + cmd.TimeAfter
                };
                // The success response is added only after Create returns; if Create throws, the
                // sink gets the exception response instead.
                bookmark.Create();
                responseSink.AddResponse(new SuccessResponse());
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown unchanged rather than turned into a response, and the
                // finally block still releases the client.
                throw;
            }
            catch (Exception ex)
            {
                Server.Instance.Logger.LogWarning("Adding a bookmark failed: {ExceptionMessage}", ex.Message);
                responseSink.AddResponse(new ExceptionResponse(ex));
            }
            finally
            {
                if (client != null)
                {
                    _vmoClientFactory.ReleaseClient(client);
                }
            }
        }
    }
}
