/*
 * Turns a posted form into an HTTP POST and reports the outcome through callbacks. A caller fills
 * an HttpRequest with PostForm and the On* setters, then passes it to HttpClient.Request, which
 * starts the Send coroutine. Send maps the URL onto the configured local server with ResolveUrl,
 * starts the async Post, and checks it once per frame until it finishes or the request's timeout
 * passes. Post turns every failure into an HttpResponse with error set, so Send only picks which
 * outcome to report, and all callbacks run in the frame loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace BaseFrame
{
    /// <summary>What an HTTP request got back.</summary>
    public class HttpResponse
    {
        /// <summary>The body as text (empty when none came).</summary>
        public string text = string.Empty;
        /// <summary>Why it failed; null on success.</summary>
        public string error;
        /// <summary>
        /// Stays 0 when no answer came: a bad URL, no server, a timeout or a network exception.
        /// </summary>
        public int responseCode;
    }

    /// <summary>
    /// One HTTP request: a form posted to a URL, and the callbacks for its outcome. Exactly one of OnComplete,
    /// OnError and OnTimeOut runs, then OnFinish.
    /// </summary>
    public class HttpRequest
    {
        public string url { get; private set; }
        public WWWForm form { get; private set; }
        /// <summary>Seconds to wait for the answer.</summary>
        public float timeout = 10f;

        /// <summary>
        /// Each setter below keeps one callback and replaces any set before; an unset one is
        /// skipped.
        /// </summary>
        private Action<HttpResponse, HttpRequest> m_didComplete;
        private Action<HttpResponse, HttpRequest> m_didError;
        private Action<HttpResponse, HttpRequest> m_didTimeOut;
        private Action<HttpResponse, HttpRequest> m_didFinish;

        public void PostForm(string url, WWWForm form)
        {
            this.url = url;
            // A null form becomes an empty one, so Send can read its data and headers without a
            // null check.
            this.form = form ?? new WWWForm();
        }

        public void OnComplete(Action<HttpResponse, HttpRequest> didComplete) { m_didComplete = didComplete; }
        public void OnError(Action<HttpResponse, HttpRequest> didError) { m_didError = didError; }
        public void OnTimeOut(Action<HttpResponse, HttpRequest> didTimeOut) { m_didTimeOut = didTimeOut; }
        public void OnFinish(Action<HttpResponse, HttpRequest> didFinish) { m_didFinish = didFinish; }

        internal void Complete(HttpResponse response) { Finish(m_didComplete, response); }
        internal void Error(HttpResponse response) { Finish(m_didError, response); }
        internal void TimeOut(HttpResponse response) { Finish(m_didTimeOut, response); }

        private void Finish(Action<HttpResponse, HttpRequest> outcome, HttpResponse response)
        {
            // The finally block makes OnFinish run even when the outcome callback throws; the
            // exception still reaches the caller.
            try
            {
                outcome?.Invoke(response, this);
            }
            finally
            {
                m_didFinish?.Invoke(response, this);
            }
        }
    }

    /// <summary>
    /// Sends HttpRequests (System.Net.Http) and runs their callbacks in the frame loop. The server a URL names is
    /// reached through the setting GAME_HTTP_SERVER (environment variable, e.g. "http://127.0.0.1:8080"): it takes
    /// the place of the URL's scheme, host and port, and must be this machine. Without it no request leaves.
    /// </summary>
    public class HttpClient : MonoBehaviour
    {
        public const string SERVER_SETTING = "GAME_HTTP_SERVER";

        /// <summary>
        /// One shared instance serves every request of every client; its own default timeout still
        /// applies alongside the per-request one.
        /// </summary>
        private static readonly System.Net.Http.HttpClient s_http = new System.Net.Http.HttpClient();

        public string clientID { get; private set; }

        public void SetClientID(string id)
        {
            clientID = id;
        }

        public void Request(HttpRequest request)
        {
            StartCoroutine(Send(request));
        }

        /// <summary>The URL on the server of the setting, or null (with the reason) when there is none on this machine.</summary>
        public static string ResolveUrl(string url, out string error)
        {
            error = null;
            string server = Environment.GetEnvironmentVariable(SERVER_SETTING);
            Uri requested, target;
            if (!Uri.TryCreate(url, UriKind.Absolute, out requested))
            {
                error = "bad url " + url;
                return null;
            }
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(server, UriKind.Absolute, out target))
            {
                error = "no server set (" + SERVER_SETTING + ") for " + requested.Host;
                return null;
            }
            if (!IsThisMachine(target.Host))
            {
                error = SERVER_SETTING + " must name this machine, not " + target.Host;
                return null;
            }
            return new UriBuilder(target.Scheme, target.Host, target.Port, requested.AbsolutePath, requested.Query).Uri.ToString();
        }

        private static bool IsThisMachine(string host)
        {
            IPAddress address;
            if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase))
                return true;
            // Only the name localhost or a loopback address literal passes; any other name is
            // refused without a lookup, even one that would resolve to this machine.
            return IPAddress.TryParse(host, out address) && IPAddress.IsLoopback(address);
        }

        private IEnumerator Send(HttpRequest request)
        {
            string error;
            string url = ResolveUrl(request.url, out error);
            if (url == null)
            {
                Debug.Log("[HttpClient] " + clientID + " " + error);
                request.Error(new HttpResponse { error = error });
                yield break;
            }

            var content = new ByteArrayContent(request.form.data);
            foreach (var header in request.form.headers)
                content.Headers.TryAddWithoutValidation(header.Key, header.Value);

            var cancel = new CancellationTokenSource();
            Task<HttpResponse> task = Post(url, content, cancel.Token);
            // The clock starts after the post is under way, and it is checked once per frame, so a
            // timeout can be noticed up to a frame late.
            var clock = Stopwatch.StartNew();
            while (!task.IsCompleted)
            {
                if (clock.Elapsed.TotalSeconds > request.timeout)
                {
                    // Cancelling stops the pending post, and whatever the task later returns is
                    // ignored because the coroutine ends here.
                    cancel.Cancel();
                    Debug.Log("[HttpClient] " + clientID + " timed out: " + url);
                    request.TimeOut(new HttpResponse { error = "timeout" });
                    yield break;
                }
                yield return null;
            }

            // Reading Result does not block or throw here: the task is complete, and Post catches
            // every exception into the response.
            HttpResponse response = task.Result;
            if (response.error == null)
                request.Complete(response);
            else
                request.Error(response);
        }

        private static async Task<HttpResponse> Post(string url, HttpContent content, CancellationToken cancel)
        {
            var response = new HttpResponse();
            try
            {
                // The continuation may run on any thread, which works because Post touches no
                // Unity API; the coroutine reads the result on the main thread.
                using (var answer = await s_http.PostAsync(url, content, cancel).ConfigureAwait(false))
                {
                    response.responseCode = (int)answer.StatusCode;
                    response.text = await answer.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // A non-success status still keeps the code and body, so an error callback can
                    // read the server's message. For example, a 404 gives the error "HTTP 404".
                    if (!answer.IsSuccessStatusCode)
                        response.error = "HTTP " + response.responseCode;
                }
            }
            catch (Exception e)
            {
                // Cancellation from a timeout also ends here, so the task always completes
                // normally, with the exception's message as the error.
                response.error = e.Message;
            }
            return response;
        }
    }
}
