/*
 * Abstracts an HTTP listener behind two settable callbacks, each receiving an IListenerContext.
 * Each context bundles a request to read from, a response to write to, and a listener control.
 */
using VideoOS.Mobile.Server.Service.VideoSource.Deprecated;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Net.Security;
using System.Net;
using Newtonsoft.Json;

namespace VideoOS.Mobile.Server.Service.WebSockets
{
    /// <summary>
    /// One delegate type serves both OnHttpClientMessage and OnHttpClient, so both handlers get the
    /// same IListenerContext shape.
    /// </summary>
    public delegate void OnHttpClientWraper(IListenerContext httpContext);

    public interface IHttpListenerWrapper : IControl
    {
        OnHttpClientWraper OnHttpClientMessage { get; set; }
        OnHttpClientWraper OnHttpClient { get; set; }
    }

    public interface IListenerContext
    {
        IRequest Request { get; }
        IResponse Response { get; }
        IListenerControl ListenerControl { get; }
    }
    public interface IRequest
    {
        /// <summary>
        /// 从客户端读取数据
        /// </summary>
        int Read(byte[] buffer, int nOffset, int nCount);

        /// <summary>
        /// 关闭Request
        /// </summary>
        void Close();

        /// <summary>
        /// 获取数据类型
        /// </summary>
        string ContentType { get; }

        /// <summary>
        /// 获取Local地址
        /// </summary>
        EndPoint LocalEndPoint { get; }

        /// <summary>
        /// 获取Remote地址
        /// </summary>
        EndPoint RemoteEndPoint { get; }
    }

    /// <summary>
    /// WriteData takes an array, a start offset and a count, plus an endOfMessage flag that
    /// defaults to false.
    /// </summary>
    public interface IResponse
    {
        /// <summary>
        /// 向客户端输入消息
        /// </summary>
        void WriteData(byte[] data, int start, int count, bool endOfMessage = false);

        /// <summary>
        /// 关闭Response
        /// </summary>
        void Close();
        /// <summary>
        /// ContentType and ContentLength are set-only here, so callers can assign response metadata
        /// but not read it back.
        /// </summary>
        string ContentType { set; }
        int ContentLength { set; }

        void AddHeader(string name, string value);
    }
}
