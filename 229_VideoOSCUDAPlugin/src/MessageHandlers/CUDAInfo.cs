/*
 * Holds a code, type, error flag and message text. Clone copies code, type and the error flag into
 * a new instance but leaves Message unset.
 */
using System;
namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class CUDAInfo:ICloneable
    {
        public CUDAType Type { get; set; }

        public int Code { get; set; }

        public bool Error { get; set; }

        public CUDAInfo() 
        {
        }
        public CUDAInfo(int code, CUDAType type, bool active)
        {
            Type = type;
            Code = code;
            Error = active;
        }

        public string Message { get; set; }

        public object Clone()
        {
            return new CUDAInfo(this.Code, this.Type, this.Error);
        }
    }
}
