/*
 * A node in a status tree with identity, type, server, children added by id, a state Guid and
 * alarm counts. UpdateState recomputes it from a set of right names, and GetStatusDetails returns
 * text for a language.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Maps.Domain.Status
{
    public interface IStatusElement
    {
        string Id { get; }

        string OwnerId { get; }

        Guid Type { get; }

        Guid ServerId { get; }

        IStatusElement[] Children { get; }

        Guid State { get; }

        int NewAlarms { get; }

        int InProgressAlarms { get; }

        void UpdateState(HashSet<string> rights);

        void AddChild(string ID, IStatusElement statusElement);

        string GetStatusDetails(string language);
    }
}
