using System;
using System.Net;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Text;


namespace Https
{
    /// <summary>
    /// Per-request context for GET. BufferRead stays null until SetBufferRead sizes it to
    /// BUFFER_SIZE.
    /// </summary>
    public class RequestState
    {
        // urequest buffer      
        public const int BUFFER_SIZE = 1024;
        public StringBuilder RequestData;
        public byte[] BufferRead;
        public HttpWebRequest AsyncRequest;
        public HttpWebResponse AsyncResponse;
        public Stream StreamResponse;
        public RequestId _RequestId;
        // Keeps the bytes of a character split across two reads until the next read completes it.
        public Decoder ReadDecoder = Encoding.UTF8.GetDecoder();
        public RequestState()
        {
            RequestData = new StringBuilder(String.Empty);
            AsyncRequest = null;
            AsyncResponse = null;
            StreamResponse = null;
            _RequestId = RequestId.ENoneId;
        }

        /// <summary>
        /// Replaces the buffer rather than clearing it, so no bytes from an earlier read remain.
        /// </summary>
        public void SetBufferRead(int size)
        {
            BufferRead = new byte[size];
        }
    }
    /// <summary>
    /// GET helper. _requestState holds only the latest request, so cancelling and the timer act on
    /// that one alone.
    /// </summary>
    public sealed class ULHttpModleGet
    {
        public event HttpGetDataReceive _httpDataReceiveEvent;

        // request context
        public RequestState _requestState;
        /// <summary>
        /// Chunk size for every read of the response.
        /// </summary>
        const int BUFFER_SIZE = 1024;
        public Uri _uri;
        //should request have one page response success before , if so the tiemr should start at first
        //response received not request constructed
        private Boolean NetOk;
        private DispatcherTimer timer;	//timer 
        //construct http request instance
        public bool Construct(RequestId requestId, string strUri)
        {
            // Starts an asynchronous GET. There is no try around this call, so a malformed URI
            // throws to the caller. A WebException from BeginGetResponse is reported through the
            // event and Construct returns false.
            if (!SetHttpUri(strUri))
            {
                return false;
            }

            HttpWebRequest clientRequest = WebRequest.Create(_uri) as HttpWebRequest;

            this.SetHttpHeaders(requestId, clientRequest);
            RequestState reqState = new RequestState();
            reqState.AsyncRequest = clientRequest;
            reqState._RequestId = requestId;
            clientRequest.Method = "GET";

            // Stored before BeginGetResponse so CancelHttpRequest and the timer can abort this
            // request; NetOk is cleared so the timer watches this request, not an earlier one.
            _requestState = reqState;
            NetOk = false;


            try
            {
                clientRequest.BeginGetResponse(new AsyncCallback(HandleRespCallback), reqState);
            }
            catch (Exception e)
            {
                //here we handle tiemout exception and must to cancel the response
                if (e is WebException)
                {
                    WebExceptionStatus NetEeror = (e as WebException).Status;
                    
                    if (NetEeror == WebExceptionStatus.RequestCanceled)
                    {

                        // A cancellation the timer or a callback already handled is not reported
                        // twice.
                        if (!NetOk)
                        {
                            ULHttpCompleteEventArgs theerrorargs = new ULHttpCompleteEventArgs();
                            theerrorargs.ErrorCode = WebExceptionStatus.RequestCanceled;
                            theerrorargs.StrReceivedData = null;
                            theerrorargs.RequestIndex = reqState._RequestId;
                            theerrorargs.ReceivedStream = null;
                            this.OnhttpDataReceiveEvent(this, theerrorargs);
                        }
                        return false;
                    }
                    else if (NetEeror != WebExceptionStatus.Success)
                    {
                        // Timeout keeps its own code; every other failure becomes UnknownError.
                        if (NetEeror == WebExceptionStatus.Timeout)
                        {
                            ULHttpCompleteEventArgs errorargs = new ULHttpCompleteEventArgs();
                            errorargs.ErrorCode = WebExceptionStatus.Timeout;
                            errorargs.StrReceivedData = null;
                            errorargs.RequestIndex = reqState._RequestId;
                            errorargs.ReceivedStream = null;
                            this.OnhttpDataReceiveEvent(this, errorargs);
                            return false;
                        }
                        ULHttpCompleteEventArgs errorargs1 = new ULHttpCompleteEventArgs();
                        errorargs1.ErrorCode = WebExceptionStatus.UnknownError;
                        errorargs1.StrReceivedData = null;
                        errorargs1.RequestIndex = reqState._RequestId;
                        errorargs1.ReceivedStream = null;
                        this.OnhttpDataReceiveEvent(this, errorargs1);
                        return false;

                    }
                }
                //could not get server response or wait for 20 second to receive n
                // response the event should contain some error data or something like that
            }
            return true;
        }

        /// <summary>
        /// Uses the same error mapping as Construct: a cancellation is not reported when NetOk is
        /// already true, as the timer has then reported it.
        /// </summary>
        private void HandleRespCallback(IAsyncResult asynchronousResult)
        {
            RequestState reqState = (RequestState)asynchronousResult.AsyncState;
            HttpWebRequest request = reqState.AsyncRequest;
            Stream streamRead = null;
            try
            {
                // End the Asynchronous request to get the actual HttpWebResponse object
                reqState.AsyncResponse = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                streamRead = reqState.AsyncResponse.GetResponseStream();
            }
            catch (Exception e)
            {
                // True when the timer has already reported this request.
                bool reported = NetOk;
                // Marks the request finished so a later timer tick does not cancel or report it.
                NetOk = true;
                // An error status such as 404 or 500 brings its response on the exception; the
                // branches below close it.
                if (e is WebException && reqState.AsyncResponse == null)
                    reqState.AsyncResponse = (e as WebException).Response as HttpWebResponse;

                //here we handle tiemout exception and must to cancel the response
                if (e is WebException)
                {
                    WebExceptionStatus NetEeror = (e as WebException).Status;
                    if (NetEeror == WebExceptionStatus.RequestCanceled)
                    {
                        ULHttpCompleteEventArgs theerrorargs = new ULHttpCompleteEventArgs();
                        theerrorargs.ErrorCode = WebExceptionStatus.RequestCanceled;
                        theerrorargs.StrReceivedData = null;
                        theerrorargs.RequestIndex = reqState._RequestId;
                        theerrorargs.ReceivedStream = null;
                        if (!reported)
                            this.OnhttpDataReceiveEvent(this, theerrorargs);
                        if (reqState.AsyncResponse != null)
                            reqState.AsyncResponse.Close();
                        return;
                    }
                    else if (NetEeror != WebExceptionStatus.Success)
                    {
                        if (NetEeror == WebExceptionStatus.Timeout)
                        {
                            ULHttpCompleteEventArgs errorargs = new ULHttpCompleteEventArgs();
                            errorargs.ErrorCode = WebExceptionStatus.Timeout;
                            errorargs.StrReceivedData = null;
                            errorargs.RequestIndex = reqState._RequestId;
                            errorargs.ReceivedStream = null;
                            this.OnhttpDataReceiveEvent(this, errorargs);
                            if (reqState.AsyncResponse != null)
                                reqState.AsyncResponse.Close();
                            return;
                        }

                        ULHttpCompleteEventArgs errorargs1 = new ULHttpCompleteEventArgs();
                        errorargs1.ErrorCode = WebExceptionStatus.UnknownError;
                        errorargs1.StrReceivedData = null;
                        errorargs1.RequestIndex = reqState._RequestId;
                        errorargs1.ReceivedStream = null;
                        this.OnhttpDataReceiveEvent(this, errorargs1);
                        if (reqState.AsyncResponse != null)
                            reqState.AsyncResponse.Close();
                        return;

                    }
                }

                //could not get server response or wait for 20 second to receive n
                // response the event should contain some error data or something like that
                ULHttpCompleteEventArgs othererrorargs = new ULHttpCompleteEventArgs();
                othererrorargs.ErrorCode = WebExceptionStatus.UnknownError;
                othererrorargs.StrReceivedData = null;
                othererrorargs.RequestIndex = reqState._RequestId;
                othererrorargs.ReceivedStream = null;
                this.OnhttpDataReceiveEvent(this, othererrorargs);
                if (reqState.AsyncResponse != null)
                    reqState.AsyncResponse.Close();
                return;
            }
            // read every 1024 bytes from HTTP response
            reqState.StreamResponse = streamRead;
            //should set new buffer every receive to avoid receive extranebous 0x20 0xff
            reqState.SetBufferRead(BUFFER_SIZE);
            streamRead.BeginRead(reqState.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(HandleReadCallBack), reqState);
        }

        private void HandleReadCallBack(IAsyncResult asyncResult)
        {
            //Get the RequestState object from AsyncResult.
            RequestState reqState = (RequestState)asyncResult.AsyncState;
            try
            {
                //Get the stream associated with the response.
                Stream responseStream = reqState.StreamResponse;
                //Read the response
                int read = responseStream.EndRead(asyncResult);
                //switch continue read or this results all received
                if (read > 0)
                {
                    // The decoder keeps a character split between two reads whole.
                    char[] chars = new char[Encoding.UTF8.GetMaxCharCount(read)];
                    int charCount = reqState.ReadDecoder.GetChars(reqState.BufferRead, 0, read, chars, 0);
                    reqState.RequestData.Append(chars, 0, charCount);
                    responseStream.BeginRead(reqState.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(HandleReadCallBack), reqState);
                }
                else
                {
                    // A zero-byte read marks the end of the body.
                    NetOk = true;

                    // More than one character is required; an empty or one-character body raises
                    // no event.
                    if (reqState.RequestData.Length > 1)
                    {
                        ULHttpCompleteEventArgs argsRecive = new ULHttpCompleteEventArgs();
                        argsRecive.ErrorCode = WebExceptionStatus.Success;
                        argsRecive.StrReceivedData = reqState.RequestData.ToString();
                        argsRecive.RequestIndex = reqState._RequestId;
                        argsRecive.ReceivedStream = null;
                        OnhttpDataReceiveEvent(this, argsRecive);
                    }
                    //Close down the response stream
                    responseStream.Close();
                    reqState.AsyncResponse.Close();
                }
            }
            catch (Exception e)
            {
                e.ToString();
                // A failed read is reported unless the timer has reported this request already,
                // and the response is closed.
                bool reported = NetOk;
                NetOk = true;
                if (!reported)
                {
                    ULHttpCompleteEventArgs errorargs = new ULHttpCompleteEventArgs();
                    // As in HandleRespCallback: a cancellation keeps its code, any other failure is
                    // UnknownError.
                    errorargs.ErrorCode = (e is WebException && (e as WebException).Status == WebExceptionStatus.RequestCanceled) ? WebExceptionStatus.RequestCanceled : WebExceptionStatus.UnknownError;
                    errorargs.StrReceivedData = null;
                    errorargs.RequestIndex = reqState._RequestId;
                    errorargs.ReceivedStream = null;
                    OnhttpDataReceiveEvent(this, errorargs);
                }
                reqState.StreamResponse.Close();
                reqState.AsyncResponse.Close();
            }
        }

        // set uri to http request
        private bool SetHttpUri(string strUri)
        {
            // A malformed or relative string throws here instead of producing null.
            _uri = new Uri(strUri);
            if (_uri != null)
            {
                return true;
            }
            return false;
        }

        // set http headers
        private bool SetHttpHeaders(RequestId RequestId, HttpWebRequest req)
        {
            // Same device headers as the POST helper, without Accept, UserAgent or ContentType.
            req.Headers["productorid"] = "7";
            req.Headers["platform"] = "windows phone";
            req.Headers["version"] = "1.0.0.0";
            req.Headers["channelid"] = Product.CHANNEL_ID;
            String strUidToIMEI = (String)Files.ULFileService.GetValueFromKey("DeviceUniqueId");
            if (!String.IsNullOrEmpty(strUidToIMEI))
            {
                req.Headers["imei"] = strUidToIMEI;
            }

            String strUidToM = (String)Files.ULFileService.GetValueFromKey("DeviceUniqueId");
            if (!String.IsNullOrEmpty(strUidToM))
            {
                req.Headers["m"] = strUidToM;
            }
            // A stored value of "No Text" suppresses the ua header.
            String strUa = (String)Files.ULFileService.GetValueFromKey("DeviceName");
            if (strUa != "No Text")
            {
                req.Headers["ua"] = strUa;
            }
            return true;
        }

        private void OnhttpDataReceiveEvent(object sender, ULHttpCompleteEventArgs e)
        {
            if (_httpDataReceiveEvent != null)
            {
                _httpDataReceiveEvent(sender, e);
            }
        }

 
        // cancel current request
        public bool CancelHttpRequest()
        {
            // Abort makes the pending EndGetResponse throw with RequestCanceled, which
            // HandleRespCallback reports.
            if (_requestState != null)
            {
                _requestState.AsyncRequest.Abort();
            }
            return true;
        }

        #region public method
        /// <summary>
        /// dueTime is in seconds: 20 gives 200,000,000 ticks. Each call creates a new timer.
        /// </summary>
        public void StartTimer(int dueTime)
        {
            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(TimerProc);
            timer.Interval = new TimeSpan(dueTime * TimeSpan.TicksPerSecond);
            timer.Start();
        }

        /// <summary>
        /// Requires StartTimer to have run first.
        /// </summary>
        public void CloseTimer()
        {
            timer.Tick -= new EventHandler(TimerProc);
            timer.Stop();
        }

        // when time is up , the timerproc executed
        private void TimerProc(object sender, EventArgs e)
        {
            //when timer is 20 second and net had data response
            //just ignore this timer process
            if (!NetOk)
            {
                // Set first, so the RequestCanceled that the abort below brings to
                // HandleRespCallback is not reported besides this Timeout event.
                NetOk = true;

                // cancel the connection
                this.CancelHttpRequest();

                //and fill the event args with error code
                ULHttpCompleteEventArgs argsRecive = new ULHttpCompleteEventArgs();
                // The GET timer reports Timeout, whereas the POST timer reports RequestCanceled.
                argsRecive.ErrorCode = WebExceptionStatus.Timeout;
                argsRecive.StrReceivedData = null;
                argsRecive.RequestIndex = _requestState._RequestId;
                argsRecive.ReceivedStream = null;
                OnhttpDataReceiveEvent(this, argsRecive);

            }
            //close down the timer
            CloseTimer();
        }
        #endregion
    }
}
