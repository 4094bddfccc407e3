/*
 * Adds a task type string to an id key and carries it into the generic key's Type field.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    internal class TaskObjectKey : SimpleObjectKey
    {
        [DataMember]
        internal string TaskType { get; set; }

        internal TaskObjectKey(string id, string taskType)
            : base(id)
        {
            TaskType = taskType;
        }

        public override ObjectKeyBase Clone()
        {
            return new TaskObjectKey(Id, TaskType);
        }

        internal override GenericObjectKey ToGenericObjectKey()
        {
            GenericObjectKey key = base.ToGenericObjectKey();
            // Id has already been set by the SimpleObjectKey step, so the result holds both the id
            // and the task type.
            key.Type = TaskType;
            return key;
        }
    }
}
