// Stands in for UnityEngine.Networking's UnityWebRequest, its async operation, and the upload and
// download handlers: a real HTTP request on a background task whose result is taken in on the
// main thread the first time it is looked at (the coroutine runner polls it every frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }

        internal override void Poll()
        {
            webRequest.Update();
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; private set; }
        public bool isDone { get; private set; }

        public string text
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }

        internal virtual void Receive(byte[] body)
        {
            data = body;
            isDone = true;
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>
    /// Writes the downloaded body to a file (folders are created).
    /// </summary>
    public class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        internal override void Receive(byte[] body)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(path, body);
            base.Receive(body);
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        HttpCall call;
        UnityWebRequestAsyncOperation operation;
        bool finished;
        string m_Error;
        long m_ResponseCode;
        Result m_Result = Result.InProgress;

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds; 0 waits for ever. A request that takes longer fails with "Request timeout".</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public UnityWebRequest() : this(null, kHttpVerbGET)
        {
        }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET)
        {
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return Post(uri, formData.data);
        }

        /// <summary>
        /// The fields go as application/x-www-form-urlencoded, as a WWWForm does.
        /// </summary>
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> f in formFields)
            {
                form.AddField(f.Key, f.Value);
            }
            return Post(uri, form);
        }

        /// <summary>
        /// The text is sent as it is, labelled application/x-www-form-urlencoded.
        /// </summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            return Post(uri, Encoding.UTF8.GetBytes(postData ?? string.Empty));
        }

        static UnityWebRequest Post(string uri, byte[] data)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(data);
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; a request can be sent only once");
            }
            Dictionary<string, string> h = new Dictionary<string, string>(headers);
            byte[] data = null;
            if (uploadHandler != null)
            {
                data = uploadHandler.data ?? new byte[0];
                if (!h.ContainsKey("Content-Type") && uploadHandler.contentType != null)
                {
                    h["Content-Type"] = uploadHandler.contentType;
                }
            }
            operation = new UnityWebRequestAsyncOperation();
            operation.webRequest = this;
            call = new HttpCall(method ?? kHttpVerbGET, url, data, h, timeout);
            return operation;
        }

        /// <summary>
        /// On the main thread: once the background call is done, takes in its result, hands the
        /// body to the download handler and completes the operation.
        /// </summary>
        internal void Update()
        {
            if (finished || call == null || !call.isDone)
            {
                return;
            }
            finished = true;
            m_ResponseCode = call.responseCode;
            m_Error = call.error;
            if (call.networkError)
            {
                m_Result = Result.ConnectionError;
            }
            else
            {
                m_Result = m_Error != null ? Result.ProtocolError : Result.Success;
                if (downloadHandler != null)
                {
                    try
                    {
                        downloadHandler.Receive(call.body);
                    }
                    catch (Exception e)
                    {
                        m_Error = e.Message;
                        m_Result = Result.DataProcessingError;
                    }
                }
            }
            operation.Complete();
        }

        public bool isDone
        {
            get
            {
                Update();
                return finished;
            }
        }

        public Result result
        {
            get
            {
                Update();
                return m_Result;
            }
        }

        public string error
        {
            get
            {
                Update();
                return m_Error;
            }
        }

        public long responseCode
        {
            get
            {
                Update();
                return m_ResponseCode;
            }
        }

        public bool isNetworkError
        {
            get { return result == Result.ConnectionError || result == Result.DataProcessingError; }
        }

        public bool isHttpError
        {
            get { return result == Result.ProtocolError; }
        }

        public float downloadProgress
        {
            get { return isDone ? 1f : 0f; }
        }

        public void Abort()
        {
            if (call != null)
            {
                call.Abort();
            }
        }

        public void Dispose()
        {
            Abort();
        }
    }
}
