// Part of the WWW and UnityWebRequest stand-ins: one real HTTP request (System.Net.Http) run on
// a background task. The task only fills the fields and then sets the volatile done flag; the
// main thread reads them once it sees done, no earlier than the frame after the one that sent it,
// as Unity takes in results between frames.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class HttpCall
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly int sentFrame = Engine.frameCount;
        volatile bool done;

        public byte[] body = new byte[0];
        public string error;
        public bool networkError;

        public bool isDone
        {
            get { return done && Engine.frameCount > sentFrame; }
        }

        public HttpCall(string method, string url, byte[] data, Dictionary<string, string> headers)
        {
            Task.Run(() => Run(method, url, data, headers));
        }

        async Task Run(string method, string url, byte[] data, Dictionary<string, string> headers)
        {
            try
            {
                using HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), url);
                if (data != null)
                {
                    msg.Content = new ByteArrayContent(data);
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            if (msg.Content != null)
                            {
                                msg.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                            }
                        }
                        else
                        {
                            msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                using HttpResponseMessage resp = await client.SendAsync(msg, cancel.Token);
                body = await resp.Content.ReadAsByteArrayAsync(cancel.Token);
                if (!resp.IsSuccessStatusCode)
                {
                    error = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (OperationCanceledException)
            {
                error = "Request aborted";
                networkError = true;
            }
            catch (HttpRequestException)
            {
                error = "Cannot connect to destination host";
                networkError = true;
            }
            catch (Exception e)
            {
                error = e.Message;
                networkError = true;
            }
            done = true;
        }

        public void Abort()
        {
            if (!done)
            {
                cancel.Cancel();
            }
        }
    }
}
