/*
 * Holds one line of text together with its line id, line number, timestamp and transaction id,
 * plus a reference to an Alert from the alert API. Every property is a plain get/set over its own
 * backing field, with no validation, defaults or change notification.
 */
using System;
using VideoOS.Common.AlertAPI;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    public class AlertLine
    {
        private int _lineIdField;
        private int _lineNumberField;
        private string _textField;
        /// <summary>
        /// Stays DateTime.MinValue until TimeStamp is assigned.
        /// </summary>
        private DateTime _timeStampField;
        private int _transactionIdField;

        /// <summary>
        /// Nothing in this class creates the Alert, so it stays null until a caller assigns one.
        /// </summary>
        private Alert _alert;

        public Alert Alert
        {
            get
            {
                return _alert;
            }
            set
            {
                _alert = value;
            }
        }

        public int LineId
        {
            get
            {
                return this._lineIdField;
            }
            set
            {
                this._lineIdField = value;
            }
        }

        public int LineNumber
        {
            get
            {
                return this._lineNumberField;
            }
            set
            {
                this._lineNumberField = value;
            }
        }

        public string Text
        {
            get
            {
                return this._textField;
            }
            set
            {
                this._textField = value;
            }
        }

        public DateTime TimeStamp
        {
            get
            {
                return this._timeStampField;
            }
            set
            {
                this._timeStampField = value;
            }
        }

        public int TransactionId
        {
            get
            {
                return this._transactionIdField;
            }
            set
            {
                this._transactionIdField = value;
            }
        }
    }
}
