// Stands in for UnityEngine.Networking's UnityWebRequest, its async operation, and the upload and
// download handlers: a real HTTP request on a background task whose result is taken in on the
// main thread the first time it is looked at (the coroutine runner polls it every frame).
using System;
using System.Collections.Generic;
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
            // This stub always decodes as UTF-8; Unity's DownloadHandler picks the encoding from
            // the charset in the response's Content-Type and falls back to UTF-8.
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }

        internal void Receive(byte[] body)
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

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity's enum also has DataProcessingError, which this stub never reports.
        /// </summary>
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        HttpCall call;
        UnityWebRequestAsyncOperation operation;
        bool finished;
        string m_Error;
        Result m_Result = Result.InProgress;

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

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

        static UnityWebRequest Post(string uri, byte[] data)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(data);
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; a request can be sent only once");
            }
            Dictionary<string, string> h = new Dictionary<string, string>();
            byte[] data = null;
            if (uploadHandler != null)
            {
                data = uploadHandler.data ?? new byte[0];
                if (uploadHandler.contentType != null)
                {
                    h["Content-Type"] = uploadHandler.contentType;
                }
            }
            operation = new UnityWebRequestAsyncOperation();
            operation.webRequest = this;
            call = new HttpCall(method ?? kHttpVerbGET, url, data, h);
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
                    downloadHandler.Receive(call.body);
                }
            }
            operation.Complete();
        }

        /// <summary>
        /// Unity also exposes the outcome through a public result property and responseCode; this
        /// stub reports it only through isNetworkError and isHttpError.
        /// </summary>
        public bool isDone
        {
            get
            {
                Update();
                return finished;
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

        public bool isNetworkError
        {
            get
            {
                Update();
                return m_Result == Result.ConnectionError;
            }
        }

        public bool isHttpError
        {
            get
            {
                Update();
                return m_Result == Result.ProtocolError;
            }
        }

        /// <summary>
        /// Only a running call is aborted here; Unity's Dispose also disposes the download and
        /// upload handlers by default (disposeDownloadHandlerOnDispose,
        /// disposeUploadHandlerOnDispose).
        /// </summary>
        public void Dispose()
        {
            if (call != null)
            {
                call.Abort();
            }
        }
    }
}
