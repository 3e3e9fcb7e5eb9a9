// Stands in for UnityEngine.WWW and WWWForm: a real HTTP GET, or a POST of the form as
// application/x-www-form-urlencoded, yielded in a coroutine until it is done.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append('&');
                    }
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpCall call;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            call = new HttpCall("GET", url, null, null);
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            call = new HttpCall("POST", url, form.data, form.headers);
        }

        public bool isDone
        {
            get { return call.isDone; }
        }

        public override bool keepWaiting
        {
            get { return !call.isDone; }
        }

        /// <summary>
        /// Null while running and on success; the error text on failure or a non-2xx reply.
        /// </summary>
        public string error
        {
            get { return call.isDone ? call.error : null; }
        }

        public byte[] bytes
        {
            get { return call.isDone ? call.body : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(bytes);
        }

        public void Dispose()
        {
            call.Abort();
        }
    }
}
