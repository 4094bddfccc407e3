namespace VideoOS.IdentityServer.Model.Responses
{
    /// <summary>
    /// Pairs returned data with a message; neither is checked for null.
    /// </summary>
    public class BaseResponse<T> : IBaseResponse<T> where T : class
    {
        public BaseResponse(T value, string message = null)
        {
            Data = value;
            Message = message;
        }

        public T Data { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// A reply whose data type is left to the serializer.
    /// </summary>
    public class BaseResponse : BaseResponse<object>
    {
        public BaseResponse(object value, string message = null)
            : base(value, message)
        {
        }
    }
}
