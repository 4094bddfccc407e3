/*
 * Disposable password writer, so a write can be scoped by a using block.
 */
using System;
using VideoOS.Utilities.Database.KeyManagement;

namespace VideoOS.Utilities.Database.KeyManagement.PasswordProvider
{
    public interface IWritingSession : IDisposable
    {
        void Write(string password);
    }
}
