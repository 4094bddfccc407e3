/*
 * Carries a storage's new and old bank ids with its id and type. The shown storage base builds it
 * in ChangePathAndBankId after updating Path and BankId, so BankIdNew is the bank just assigned.
 */
using System;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// Provides data for the changed Bank Id event.
    /// </summary>
    internal sealed class BankIdChangedEventArgs : EventArgs
    {
        public Guid StorageId { get; private set; }
        public Guid BankIdNew { get; private set; }
        public Guid BankIdOld { get; private set; }
        public StorageType StorageType { get; private set; }

        public BankIdChangedEventArgs(Guid storageId, Guid bankIdNew, Guid bankIdOld, StorageType storageType)
        {
            this.StorageId = storageId;
            this.BankIdNew = bankIdNew;
            this.BankIdOld = bankIdOld;
            this.StorageType = storageType;
        }
    }
}
