/*
 * Contract for a holder that exposes an untyped content object, a Persist operation and the
 * interface types it offers.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using VideoOS.Installer.Interfaces.Content;

namespace VideoOS.Installer.Interfaces.ModelContainer
{
    public interface IModelContainer
    {
        object Content { get; }

        void Persist();

        IEnumerable<System.Type> Interfaces { get; }
    }
}
