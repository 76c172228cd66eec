/*
 * Defines the identifiers for GET and POST requests, the event-argument classes that carry a
 * finished request's outcome, and the delegates that raise them. Each argument class starts as no
 * request, null data and a Success status, so a sender sets only the fields that apply.
 */
using System.IO;
using System.Net;

namespace Https
{
    public enum RequestId
    {
        ECategory = 0,
        EPostList,
        EPostDetail,
        EVersionCheck,
        ECityIndex,
        ESearch,
        ESearchHotKey,
        ESearchResult,
        ELocation,
        EAreaVersionCheck,
        EFilterTemplate,
        ENearList,
        /// <summary>
        /// Default RequestIndex of ULHttpCompleteEventArgs, meaning no request was assigned.
        /// </summary>
        ENoneId
    }

    public enum HttpPostRequestId
    {
        EFeedBackReq = 0,
        EStatistics,
        ELogin,
        ESignin,
        EReport,
        ENoneReqId
    }
    public class ULHttpCompleteEventArgs
    {
        public RequestId RequestIndex { get; set; }
        public Stream ReceivedStream;
        public string StrReceivedData;
        /// <summary>
        /// Stays Success unless the sender sets Timeout, RequestCanceled or UnknownError;
        /// StrReceivedData is then null.
        /// </summary>
        public WebExceptionStatus ErrorCode;
        public ULHttpCompleteEventArgs()
        {
            RequestIndex = RequestId.ENoneId;
            ReceivedStream = null;
            StrReceivedData = null;
            ErrorCode = WebExceptionStatus.Success;
        }
    }

    public class ULHttpPostCompleteEventArgs
    {
        public HttpPostRequestId RequestIndex { get; set; }
        public Stream ReceivedStream;
        public string StrReceivedData;
        public WebExceptionStatus ErrorCode;
        public ULHttpPostCompleteEventArgs()
        {
            RequestIndex = HttpPostRequestId.ENoneReqId;
            ReceivedStream = null;
            StrReceivedData = null;
            ErrorCode = WebExceptionStatus.Success;
        }
    }

    // delegate to handle receive data event
    public delegate void HttpGetDataReceive(object sender, ULHttpCompleteEventArgs e);
    public delegate void HttpPostDataReceive(object sender, ULHttpPostCompleteEventArgs e);
    public delegate void HandleReceiveDataEve(HttpPostRequestId RequestId, Stream ThisStreamResponse);
}
