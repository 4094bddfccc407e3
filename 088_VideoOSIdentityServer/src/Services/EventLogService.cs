/*
 * Builds an event log entry from an event model, stamps it with the current UTC time and the
 * remote IP of the current HTTP request, and saves it through the event log repository.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Threading.Tasks;
using VideoOS.IdentityServer.EventLogs;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Repositories.Interfaces;
using VideoOS.IdentityServer.Services.Interfaces;

namespace VideoOS.IdentityServer.Services;

public class EventLogService : IEventLogService
{
    private readonly IHttpContextAccessor _context;
    private readonly IEventLogRepository _logRepository;
    private readonly IDateTimeHelper _dateTimeHelper;

    public EventLogService(IHttpContextAccessor context, IEventLogRepository logRepository, IDateTimeHelper dateTimeHelper)
    {
        _context = context;
        _logRepository = logRepository;
        _dateTimeHelper = dateTimeHelper;
    }

    public async Task Log(EventLogModel logModel)
    {
        if (logModel == null)
            throw new ArgumentNullException(nameof(logModel));

        // Event is the runtime type name of the model, so each model subclass names its own event.
        // HttpContext is dereferenced with !, so Log needs a current request, and a missing remote
        // address is stored as an empty string.
        var log = new EventLog
        {
            TimeStamp = _dateTimeHelper.UtcNow,
            Event = logModel.GetType().Name,
            UserName = logModel.Username,
            RemoteIpAddress = _context.HttpContext!.Connection.RemoteIpAddress != null
                ? _context.HttpContext.Connection.RemoteIpAddress.ToString()
                : string.Empty,
            ObjectId = logModel.ObjectId,
            ObjectName = logModel.ObjectName,
        };

        _logRepository.CreateLog(log);
        // The save follows the create in the same call, so callers don't commit the entry
        // themselves.
        await _logRepository.SaveChangesAsync();
    }
}
