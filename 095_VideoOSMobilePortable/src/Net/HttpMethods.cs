/*
 * Nine HTTP methods, GET through PATCH; Max has value 9, the count before it.
 */
namespace VideoOS.Mobile.Portable.Net {
    public enum HttpMethods {
        GET,
        HEAD,
        POST,
        PUT,
        DELETE,
        CONNECT,
        OPTIONS,
        TRACE,
        PATCH,
        Max
    }
}
