/*
 * Exception carrying a numeric ErrorCode and an IsFatal flag alongside the message; both default
 * to 0 and false when a constructor without them is used.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Server
{
    [Serializable]
    public class TaskErrorException : Exception
    {
        public int ErrorCode { get; private set; }

        public bool IsFatal { get; private set; }

        public TaskErrorException() { }

        public TaskErrorException(string message) : base(message) { }

        public TaskErrorException(string message, Exception inner) : base(message, inner) { }

        public TaskErrorException(string message, int errorCode, bool isFatal) : base(message)
        {
            this.ErrorCode = errorCode;
            this.IsFatal = isFatal;
        }

        public TaskErrorException(string message, int errorCode, bool isFatal, Exception inner) : base(message, inner)
        {
            this.ErrorCode = errorCode;
            this.IsFatal = isFatal;
        }

        /// <summary>
        /// Runtime-serialization constructor; it reads the same two keys that GetObjectData writes,
        /// so renaming a key on one side breaks deserialization.
        /// </summary>
        protected TaskErrorException(
        SerializationInfo info,
        StreamingContext context) : base(info, context) 
        { 
            this.ErrorCode = info.GetInt32("TaskErrorException.ErrorCode");
            this.IsFatal = info.GetBoolean("TaskErrorException.IsFatal");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null info is rejected before any value is written.
            if (info == null)
                throw new System.ArgumentNullException("info");

            info.AddValue("TaskErrorException.ErrorCode", this.ErrorCode);
            info.AddValue("TaskErrorException.IsFatal", this.IsFatal);
            // The base call adds the message, the inner exception and the other standard exception
            // fields.
            base.GetObjectData(info, context);
        }
    }
}
