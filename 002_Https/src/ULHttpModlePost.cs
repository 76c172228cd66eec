/*
 * Sends multipart/form-data POST requests asynchronously and reports each result through
 * ReceiveEvent. Construct sets the headers, stores the request state, parameters and file on the
 * instance, and starts BeginGetRequestStream. RequestReady then writes the body chosen by request
 * id and starts BeginGetResponse. HandleRespCallback opens the response stream, and
 * HandleReadCallBack reads it in 10240-byte chunks until the stream ends. NetOk is shared by these
 * callbacks and the optional DispatcherTimer: whichever reports a failure first sets it, so the
 * RequestCanceled that an abort brings afterwards is not reported again. The fields hold one
 * request at a time, so each Construct replaces the request that the timer and CancelHttpRequest
 * act on.
 */
using System;
using System.Net;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Threading;
using Files;
using System.Text;

namespace Https
{
    /// <summary>
    /// Per-request context passed as AsyncState through every callback of one POST: the request,
    /// its response and stream, the id returned in events, and the text built up so far.
    /// </summary>
    public class PostRequestState
    {
        /// <summary>
        /// 1024*10 = 10240 bytes. ULHttpModlePost passes its own BUFFER_SIZE as the read count
        /// against this array, so this value must not be smaller than that one.
        /// </summary>
        const int BUFFER_SIZE = 1024*10;
        public StringBuilder RequestData;
        /// <summary>
        /// Allocated once in the constructor and reused by every read; each chunk is decoded before
        /// the next BeginRead overwrites it.
        /// </summary>
        public byte[] BufferRead;
        public HttpWebRequest AsyncRequest;
        public HttpWebResponse AsyncResponse;
        public Stream StreamResponse;
        /// <summary>
        /// Not set in the constructor, so it holds EFeedBackReq (value 0) until Construct assigns
        /// it.
        /// </summary>
        public HttpPostRequestId _RequestId;
        // Keeps the bytes of a character split across two reads until the next read completes it.
        public Decoder ReadDecoder = Encoding.UTF8.GetDecoder();
        public PostRequestState()
        {
            BufferRead = new byte[BUFFER_SIZE];
            RequestData = new StringBuilder(String.Empty);
            AsyncRequest = null;
            AsyncResponse = null;
            StreamResponse = null;
        }
    }
    /// <summary>
    /// CHANNEL_ID is sent as the channelid header by both request classes and as the c field of the
    /// statistics body. It is a mutable static, so a change affects every later request.
    /// </summary>
    public static class Product
    {
        public static string CHANNEL_ID = "9009";
    }
    public sealed class ULHttpModlePost
    {
        // Post Data Receive Event
        public event HttpPostDataReceive ReceiveEvent;

        // post request context
        public PostRequestState _PostRequestState;
        /// <summary>
        /// Kept on the instance rather than the request state and read by RequestReady when it
        /// runs. A second Construct before then replaces the parameters used by both requests.
        /// </summary>
        public Dictionary<string, object> _param;
        public byte[] _dataFile;
        /// <summary>
        /// Count passed to each BeginRead; it matches the length of PostRequestState.BufferRead.
        /// </summary>
        const int BUFFER_SIZE = 1024*10;
        private Uri _uri;

        //should request have one page response success before , if so the tiemr should start at first
        //response received not request constructed
        private bool NetOk;

        /// <summary>
        /// Replaced by each StartTimer call; CloseTimer stops only the one stored here.
        /// </summary>
        private DispatcherTimer timer;	//timer 
        /// <summary>
        /// A true result only means BeginGetRequestStream was started; the outcome arrives later
        /// through ReceiveEvent. A malformed strUri makes the Uri constructor throw, and the catch
        /// turns that into false.
        /// </summary>
        public bool Construct(HttpPostRequestId RequestId, string strUri, Dictionary<string, object> param, byte[] dataFile)
        {
            try
            {
                if (!SetHttpUri(strUri))
                {
                    return false;
                }

                HttpWebRequest clientRequest = WebRequest.Create(_uri) as HttpWebRequest;

                PostRequestState postReqState = new PostRequestState();
                postReqState.AsyncRequest = clientRequest;
                postReqState._RequestId = RequestId;
                // Sets the multipart Content-Type whose boundary the body writers below depend on.
                this.SetHttpHeaders(RequestId, clientRequest);
                clientRequest.Method = "POST";

                // Stored before BeginGetRequestStream so CancelHttpRequest and the timer can reach
                // this request at once; _param and _dataFile too, since RequestReady may run at once.
                // NetOk is cleared so the timer watches this request, not an earlier one.
                _PostRequestState = postReqState;
                // Cleared so that a timer tick treats this request as still pending.
                NetOk = false;
                _param = param;
                _dataFile = dataFile;
                // RequestReady may run at once or later on another thread, so every field it reads
                // has to be set above this line.
                clientRequest.BeginGetRequestStream(new AsyncCallback(RequestReady), postReqState);


            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }

        // we should write the before the request data create
        // here 
        private void RequestReady(IAsyncResult asynchronousResult)
        {
            // Writes the whole body synchronously into the request stream and closes it, then asks
            // for the response. The body must be complete before BeginGetResponse.
            PostRequestState reqState = (PostRequestState)asynchronousResult.AsyncState;
            WebRequest request = reqState.AsyncRequest;
            Stream postStream = null;
            try
            {
                postStream = request.EndGetRequestStream(asynchronousResult);
                // Reads the instance's _param and _dataFile, which come from the latest Construct.
                // A null param throws here, and the catch reports it as UnknownError.
                CreateBodyStream(reqState._RequestId, postStream, this._param, this._dataFile);
                postStream.Close();
                request.BeginGetResponse(new AsyncCallback(HandleRespCallback), reqState);
            }
            catch (Exception ex)
            {
                // A request aborted or failed before its body is sent is reported as
                // HandleRespCallback reports it, unless the timer has reported it already.
                bool reported = NetOk;
                // Set so that a timer tick after this failure does nothing.
                NetOk = true;
                if (postStream != null)
                    postStream.Close();
                if (!reported)
                {
                    ULHttpPostCompleteEventArgs errorargs = new ULHttpPostCompleteEventArgs();
                    // A cancellation keeps its code; any other failure, including a stream write
                    // error, is UnknownError.
                    errorargs.ErrorCode = (ex is WebException && (ex as WebException).Status == WebExceptionStatus.RequestCanceled) ? WebExceptionStatus.RequestCanceled : WebExceptionStatus.UnknownError;
                    errorargs.StrReceivedData = null;
                    errorargs.RequestIndex = reqState._RequestId;
                    errorargs.ReceivedStream = null;
                    this.OnhttpDataReceiveEvent(this, errorargs);
                }
            }
        }

        /// <summary>
        /// Ends the response request and starts the first read. Any WebException status other than
        /// RequestCanceled, Timeout included, is reported as UnknownError.
        /// </summary>
        private void HandleRespCallback(IAsyncResult asynchronousResult)
        {
            PostRequestState reqState = (PostRequestState)asynchronousResult.AsyncState;
            HttpWebRequest request = reqState.AsyncRequest;
            try
            {
                // End the Asynchronous request to get the actual HttpWebResponse object
                reqState.AsyncResponse = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
            }
            catch (Exception ex)
            {
                // True when the timer has already reported this request.
                bool reported = NetOk;
                // From here on the timer does nothing, and a later cancellation of this request is
                // not reported again.
                NetOk = true;
                // An error status such as 404 or 500 brings its response on the exception; the
                // branches below close it.
                if (ex is WebException)
                    reqState.AsyncResponse = (ex as WebException).Response as HttpWebResponse;

                //here we handle tiemout exception and must to cancel the response
                if (ex is WebException)
                {
                    // Comes from CancelHttpRequest, or from TimerProc, which has already raised
                    // its own event and set NetOk.
                    if ((ex as WebException).Status == WebExceptionStatus.RequestCanceled)
                    {
                        ULHttpPostCompleteEventArgs theerrorargs = new ULHttpPostCompleteEventArgs();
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
                    // A WebException whose status is Success, or any exception that is not a
                    // WebException, falls through to the UnknownError report below.
                    if ((ex as WebException).Status != WebExceptionStatus.Success)
                    {
                        ULHttpPostCompleteEventArgs errorargs = new ULHttpPostCompleteEventArgs();
                        errorargs.ErrorCode = WebExceptionStatus.UnknownError;
                        errorargs.StrReceivedData = null;
                        errorargs.RequestIndex = reqState._RequestId;
                        errorargs.ReceivedStream = null;
                        this.OnhttpDataReceiveEvent(this, errorargs);
                        if (reqState.AsyncResponse != null)
                            reqState.AsyncResponse.Close();
                        return;
                    }
                }

                // could not get server response or wait for 20 second to receive n
                //response the event should contain some error data or something like that
                ULHttpPostCompleteEventArgs othererrorargs = new ULHttpPostCompleteEventArgs();
                // The response is closed after the report, if the exception carried one.
                othererrorargs.ErrorCode = WebExceptionStatus.UnknownError;
                othererrorargs.StrReceivedData = null;
                othererrorargs.RequestIndex = reqState._RequestId;
                othererrorargs.ReceivedStream = null;
                this.OnhttpDataReceiveEvent(this, othererrorargs);
                if (reqState.AsyncResponse != null)
                    reqState.AsyncResponse.Close();
                return;
            }
            // read every 10240 bytes from HTTP response
            Stream streamRead = reqState.AsyncResponse.GetResponseStream();
            // Stored on the state so that HandleReadCallBack can close the stream when the reads
            // end or fail.
            reqState.StreamResponse = streamRead;
            streamRead.BeginRead(reqState.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(HandleReadCallBack), reqState);

        }
        /// <summary>
        /// Loops by starting the next BeginRead inside this callback until EndRead returns 0. For
        /// example, a 25000-byte body may arrive as 10240, 10240 and 4520 bytes and then 0, though
        /// any read can return fewer bytes. The decoder holds the first bytes of a multi-byte UTF-8
        /// character cut at a chunk edge until the next chunk completes it.
        /// </summary>
        private void HandleReadCallBack(IAsyncResult asyncResult)
        {
            //Get the RequestState object from AsyncResult.
            PostRequestState reqState = (PostRequestState)asyncResult.AsyncState;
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
                    // The chars array is sized by GetMaxCharCount so it can hold everything the
                    // decoder emits for this chunk, plus the bytes it carried over.
                    int charCount = reqState.ReadDecoder.GetChars(reqState.BufferRead, 0, read, chars, 0);
                    reqState.RequestData.Append(chars, 0, charCount);
                    responseStream.BeginRead(reqState.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(HandleReadCallBack), reqState);
                }
                else
                {
                    // Marks the request as finished so that a later timer tick does nothing.
                    NetOk = true;
                    // An empty body raises no event at all, so a caller waiting for a result gets
                    // none. Any non-empty text is delivered with Success.
                    if (reqState.RequestData.Length >= 1)
                    {
                        ULHttpPostCompleteEventArgs argsRecive = new ULHttpPostCompleteEventArgs();
                        argsRecive.ErrorCode = WebExceptionStatus.Success;
                        argsRecive.StrReceivedData = reqState.RequestData.ToString();
                        argsRecive.RequestIndex = reqState._RequestId;
                        argsRecive.ReceivedStream = null;
                        OnhttpDataReceiveEvent(this, argsRecive);
                    }
                    //Close down the response stream
                    responseStream.Close();
                    // Both the stream and the response are closed, whether an event was raised or
                    // not.
                    reqState.AsyncResponse.Close();
                }
            }
            catch (Exception e)
            {
                e.ToString();
                // A failed read is reported unless the timer has reported this request already,
                // and the response is closed.
                bool reported = NetOk;
                // Set so that the timer and the callbacks do not report this request again.
                NetOk = true;
                if (!reported)
                {
                    ULHttpPostCompleteEventArgs errorargs = new ULHttpPostCompleteEventArgs();
                    // As in HandleRespCallback: a cancellation keeps its code, any other failure is
                    // UnknownError.
                    errorargs.ErrorCode = (e is WebException && (e as WebException).Status == WebExceptionStatus.RequestCanceled) ? WebExceptionStatus.RequestCanceled : WebExceptionStatus.UnknownError;
                    errorargs.StrReceivedData = null;
                    errorargs.RequestIndex = reqState._RequestId;
                    errorargs.ReceivedStream = null;
                    OnhttpDataReceiveEvent(this, errorargs);
                }
                // Closed even when the failure was not reported, because the timer reported it
                // first.
                reqState.StreamResponse.Close();
                reqState.AsyncResponse.Close();
            }
        }
        // set uri to http request
        private bool SetHttpUri(string strUri)
        {
            // An invalid string makes the Uri constructor throw instead of returning, and the
            // exception reaches Construct's catch.
            _uri = new Uri(strUri);
            if (_uri != null)
            {
                return true;
            }
            return false;
        }

        // set http headers
        public bool SetHttpHeaders(HttpPostRequestId RequestId, HttpWebRequest req)
        {
            req.Accept = "*/*";
            req.UserAgent = "*/*";
            // In the body, each part begins with two dashes plus this boundary, and the final
            // marker also ends with two dashes; CreateStringField, CreateFileField and
            // CreateEndField write those lines.
            req.ContentType = "multipart/form-data; boundary=---------7d4a6d158c9";
            req.Headers["productorid"] = "7";
            req.Headers["platform"] = "windows phone";
            req.Headers["version"] = "1.0.0.0";
            req.Headers["channelid"] = Product.CHANNEL_ID;
            // The same stored device id is sent twice, as imei here and as m below, and each is
            // skipped when it is null or empty.
            String strUid = (String)ULFileService.GetValueFromKey("DeviceUniqueId");
            if (!String.IsNullOrEmpty(strUid))
            {
                req.Headers["imei"] = strUid;
            }
            String strUa = (String)ULFileService.GetValueFromKey("DeviceName");
            // The ua header is left out when the stored device name equals "No Text".
            if (strUa != "No Text")
            {
                req.Headers["ua"] = strUa;
            }
            String strUidToM = (String)ULFileService.GetValueFromKey("DeviceUniqueId");
            if (!String.IsNullOrEmpty(strUidToM))
            {
                req.Headers["m"] = strUidToM;
            }
            return true;
        }

        // create request body according to post request id
        private void CreateBodyStream(HttpPostRequestId rId, Stream stream, Dictionary<string, object> param, byte[] dataFile)
        {
            // EFeedBackReq, EReport, ELogin and ESignin all write the string-valued params, then
            // the end marker. EStatistics can also add a file part. ENoneReqId writes nothing, so
            // that request goes out with an empty body.
            switch (rId)
            {
                case HttpPostRequestId.EFeedBackReq:
                case HttpPostRequestId.EReport:
                    {
                        // With no params, the method returns before the end marker, so the body is
                        // empty.
                        if (param.Count < 1)
                        {
                            return;
                        }
                        foreach (KeyValuePair<string, object> p in param)
                        {
                            // Values that are not strings are skipped without a part.
                            if (p.Value is string)
                            {
                                byte[] data = CreateStringField(p.Key, p.Value.ToString());
                                stream.Write(data, 0, data.Length);
                            }
                        }
                        byte[] endField = CreateEndField();
                        stream.Write(endField, 0, endField.Length);
                    }
                    break;
                case HttpPostRequestId.EStatistics:
                    {
                        SetStaisticsBody(stream, param, dataFile);
                    }
                    break;
                case HttpPostRequestId.ELogin:
                    {
                        if (param.Count < 1)
                        {
                            return;
                        }
                        foreach (KeyValuePair<string, object> p in param)
                        {
                            if (p.Value is string)
                            {
                                byte[] data = CreateStringField(p.Key, p.Value.ToString());
                                stream.Write(data, 0, data.Length);
                            }
                        }

                        byte[] endField = CreateEndField();
                        stream.Write(endField, 0, endField.Length);
                    }
                    break;
                case HttpPostRequestId.ESignin:
                    {
                        if (param.Count < 1)
                        {
                            return;
                        }
                        foreach (KeyValuePair<string, object> p in param)
                        {
                            if (p.Value is string)
                            {
                                byte[] data = CreateStringField(p.Key, p.Value.ToString());
                                stream.Write(data, 0, data.Length);
                            }
                        }

                        byte[] endField = CreateEndField();
                        stream.Write(endField, 0, endField.Length);
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Builds the parameter set for an EStatistics request. Every value is a string, so
        /// SetStaisticsBody writes each entry as a form field.
        /// </summary>
        public static Dictionary<string, object> ConstructBody()
        {
            Dictionary<string, object> param_Statistics = new Dictionary<string, object>();
            param_Statistics.Add("f", "58");
            //here the lon needs to get from location
            param_Statistics.Add("lon", "");
            param_Statistics.Add("ov", "7720");
            param_Statistics.Add("c", Product.CHANNEL_ID);
            param_Statistics.Add("a", "CMCC");
            param_Statistics.Add("o", "windows phone7");
            // Local time as 14 digits, from year down to seconds.
            string strTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            param_Statistics.Add("ut", strTime);
            param_Statistics.Add("i", "000000000000000");
            param_Statistics.Add("v", "0.0.0.0");
            String strUa = (String)ULFileService.GetValueFromKey("DeviceName");
            if (strUa != "No Text")
            {
                param_Statistics.Add("u", strUa);
            }
            else
            {
                // A fixed value is used when the stored device name is "No Text".
                param_Statistics.Add("u", "HTC mozart OS version:7720");
            }
            param_Statistics.Add("ltext", "");
            param_Statistics.Add("r", "480_800");
            param_Statistics.Add("p", "7");
            param_Statistics.Add("ak47", "0");

            //here the lat needs to get from location
            param_Statistics.Add("lat", "");
            String strUid = (String)ULFileService.GetValueFromKey("DeviceUniqueId");
            if (!String.IsNullOrEmpty(strUid))
            {
                param_Statistics.Add("imei", strUid);
            }
            String strUidToM = (String)ULFileService.GetValueFromKey("DeviceUniqueId");
            if (!String.IsNullOrEmpty(strUidToM))
            {
                // Unlike imei, which is added only when a device id exists, m is always present
                // and falls back to an empty string.
                param_Statistics.Add("m", strUidToM);
            }
            else
            {
                param_Statistics.Add("m", "");
            }
            param_Statistics.Add("uid", "");
            return param_Statistics;
        }
        /// <summary>
        /// Writes the string fields, then the optional file part, then the end marker. With an
        /// empty param it returns before writing anything, even when dataFile is set.
        /// </summary>
        public void SetStaisticsBody(Stream stream, Dictionary<string, object> param, byte[] dataFile)
        {
            if (param.Count < 1)
            {
                return;
            }
            foreach (KeyValuePair<string, object> p in param)
            {
                if (p.Value is string)
                {
                    byte[] data = CreateStringField(p.Key, p.Value.ToString());
                    stream.Write(data, 0, data.Length);
                }
            }
            if (dataFile != null)
            {
                byte[] fileField = CreateFileField(dataFile);
                stream.Write(fileField, 0, fileField.Length);
            }
            byte[] endField = CreateEndField();
            stream.Write(endField, 0, endField.Length);
        }

        /// <summary>
        /// Writes one text part as the delimiter line, a Content-Disposition line naming the field,
        /// a blank line, the value and a CRLF. For example, field p with value 7 becomes the
        /// delimiter, then Content-Disposition: form-data; name="p", an empty line, 7 and CRLF,
        /// encoded as UTF-8.
        /// </summary>
        private static byte[] CreateStringField(string fieldName, string fieldValue)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("-----------7d4a6d158c9");
            strBuilder.Append("\r\n");
            strBuilder.Append("Content-Disposition: form-data; name=\"" + fieldName + "\"");
            strBuilder.Append("\r\n");
            strBuilder.Append("\r\n");
            strBuilder.Append(fieldValue);
            strBuilder.Append("\r\n");

            return Encoding.UTF8.GetBytes(strBuilder.ToString());
        }

        // helper method to convert data in a stream into byte array
        private static byte[] StreamToByteArray(Stream stream, int length)
        {
            if (length <= 0)
            {
                return null;
            }

            using (MemoryStream ms = new MemoryStream())
            {
                byte[] buffer = new byte[length];
                int count = 0;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, count);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Builds the file part in one array: header text, then the raw bytes, then CRLF. For a
        /// 100-byte file with a header of H bytes, the result is H+102 bytes long, the file starts
        /// at offset H and the CRLF at H+100. The content-length line is written only when the file
        /// has bytes.
        /// </summary>
        private static byte[] CreateFileField(byte[] dataFile)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("-----------7d4a6d158c9");
            strBuilder.Append("\r\n");
            strBuilder.Append("Content-Disposition: form-data; name=\"logfile\"; filename=\"logfile.zip\"");
            strBuilder.Append("\r\n");
            if (dataFile.Length > 0)
            {
                strBuilder.Append("content-length: " + dataFile.Length.ToString());
                strBuilder.Append("\r\n");
            }
            strBuilder.Append("Content-Type: application/octet-stream");
            strBuilder.Append("\r\n");
            strBuilder.Append("\r\n");

            byte[] fileFieldHeader = Encoding.UTF8.GetBytes(strBuilder.ToString());
            byte[] changeRowField = Encoding.UTF8.GetBytes("\r\n");
            byte[] convertedFinalArray = new byte[fileFieldHeader.Length + dataFile.Length + changeRowField.Length];
            fileFieldHeader.CopyTo(convertedFinalArray, 0);
            dataFile.CopyTo(convertedFinalArray, fileFieldHeader.Length);
            changeRowField.CopyTo(convertedFinalArray, fileFieldHeader.Length + dataFile.Length);

            return convertedFinalArray;
        }

        /// <summary>
        /// The closing delimiter, which is the boundary line with two more dashes; without it the
        /// multipart body is not terminated.
        /// </summary>
        private static byte[] CreateEndField()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("-----------7d4a6d158c9--");
            strBuilder.Append("\r\n");

            return Encoding.UTF8.GetBytes(strBuilder.ToString());
        }

        /// <summary>
        /// Handlers run on the thread that reports: a request callback's thread, or the dispatcher
        /// thread for a timer tick.
        /// </summary>
        private void OnhttpDataReceiveEvent(object sender, ULHttpPostCompleteEventArgs e)
        {
            if (ReceiveEvent != null)
            {
                ReceiveEvent(sender, e);
            }
        }


        // cancel current request
        public bool CancelHttpRequest()
        {
            // Aborts only the latest request from Construct. The pending callback then fails with
            // RequestCanceled, which the NetOk checks above report at most once.
            if (_PostRequestState != null)
            {
                _PostRequestState.AsyncRequest.Abort();
            }
            return true;
        }

        #region public method
        /// <summary>
        /// dueTime is in seconds; for example, 20 gives an interval of 20 × 10,000,000 =
        /// 200,000,000 ticks. TimerProc calls CloseTimer, so the timer fires only once.
        /// </summary>
        public void StartTimer(int dueTime)
        {
            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(TimerProc);
            timer.Interval = new TimeSpan(dueTime * TimeSpan.TicksPerSecond);
            timer.Start();
        }

        /// <summary>
        /// StartTimer must have been called first, because this method uses the timer it created.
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
                // Set before the abort, so the RequestCanceled that the abort brings to the
                // callbacks is not reported a second time.
                NetOk = true;

                // cancel the connection
                this.CancelHttpRequest();

                //and fill the event args with error code
                ULHttpPostCompleteEventArgs argsRecive = new ULHttpPostCompleteEventArgs();
                // The expiry is reported as RequestCanceled, the same code a cancellation reported
                // by the callbacks carries.
                argsRecive.ErrorCode = WebExceptionStatus.RequestCanceled;
                argsRecive.StrReceivedData = null;
                // Reads the state stored by the latest Construct, so Construct must have run
                // before the interval elapses.
                argsRecive.RequestIndex = _PostRequestState._RequestId;
                argsRecive.ReceivedStream = null;
                OnhttpDataReceiveEvent(this, argsRecive);

            }
            //close down the timer
            CloseTimer();
        }
        #endregion

    }
}
