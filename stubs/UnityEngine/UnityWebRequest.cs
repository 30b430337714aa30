// Stand-in for Unity's UnityEngine.Networking: UnityWebRequest sends real HTTP through one shared HttpClient;
// the frame loop finishes the request once its task is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class CertificateHandler : IDisposable
    {
        /// <summary>Asked with the server certificate's raw bytes on https; the default refuses.</summary>
        protected internal virtual bool ValidateCertificate(byte[] certificateData)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }

    public class UploadHandler
    {
        internal byte[] payload;
        internal string contentType;
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
        }
    }

    public class DownloadHandler
    {
        internal byte[] received;

        public string text => received == null ? "" : Encoding.UTF8.GetString(received);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }

        internal override bool Poll()
        {
            if (!isDone && webRequest.Finish())
            {
                isDone = true;
            }
            return isDone;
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
            /// <summary>
            /// This stub never sets DataProcessingError, which Unity reports when the download
            /// handler fails.
            /// </summary>
            DataProcessingError
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private sealed class Outcome
        {
            public int code;
            public string status;
            public byte[] body;
            public string failure;
        }

        private static readonly HttpRequestOptionsKey<UnityWebRequest> owner = new HttpRequestOptionsKey<UnityWebRequest>("UnityWebRequest");
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler
        {
            UseProxy = false,
            UseCookies = false,
            ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
                request.Options.TryGetValue(owner, out var www) && www.certificateHandler != null
                    ? www.certificateHandler.ValidateCertificate(certificate.GetRawCertData())
                    : errors == System.Net.Security.SslPolicyErrors.None
        })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        private readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private Task<Outcome> task;

        private readonly string url;
        private readonly string method;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        /// <summary>Seconds; 0 waits for ever.</summary>
        public int timeout { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; }
        public string error { get; private set; }

        public bool isNetworkError => result == Result.ConnectionError;

        public bool isHttpError => result == Result.ProtocolError;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        }

        /// <summary>A form post of the string (URL-encoded), as Unity sends it.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? ""))) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST) { downloadHandler = new DownloadHandlerBuffer(), uploadHandler = upload };
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        /// <summary>
        /// Each call builds and starts a new request, whereas Unity's UnityWebRequest throws
        /// InvalidOperationException when it is sent a second time.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            result = Result.InProgress;
            var request = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                request.Content = new ByteArrayContent(uploadHandler.payload ?? new byte[0]);
                if (uploadHandler.contentType != null)
                {
                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
                }
            }
            foreach (var h in headers)
            {
                if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    request.Content?.Headers.Remove(h.Key);
                    request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                else
                {
                    request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            request.Options.Set(owner, this);
            if (timeout > 0)
            {
                cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            }
            task = Send(request, cancel.Token);
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        private static async Task<Outcome> Send(HttpRequestMessage request, CancellationToken token)
        {
            try
            {
                using (request)
                using (var response = await client.SendAsync(request, token))
                {
                    return new Outcome
                    {
                        code = (int)response.StatusCode,
                        status = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase,
                        body = await response.Content.ReadAsByteArrayAsync(token)
                    };
                }
            }
            catch (OperationCanceledException)
            {
                // Cancelling through Dispose also ends here, so it reads as a timeout, where Unity
                // reports an aborted request.
                return new Outcome { failure = "Request timeout" };
            }
            catch (Exception e)
            {
                // The error text is the .NET exception's message, not one of Unity's fixed
                // connection error strings.
                return new Outcome { failure = e.Message };
            }
        }

        /// <summary>On the main thread, once the task is done: fills in the result.</summary>
        internal bool Finish()
        {
            if (task == null || !task.IsCompleted)
            {
                return false;
            }
            var o = task.Result;
            task = null;
            if (o.failure != null)
            {
                result = Result.ConnectionError;
                error = o.failure;
                return true;
            }
            if (downloadHandler != null)
            {
                downloadHandler.received = o.body;
            }
            bool ok = o.code >= 200 && o.code < 300;
            result = ok ? Result.Success : Result.ProtocolError;
            error = ok ? null : o.status;
            return true;
        }

        /// <summary>
        /// Only cancels the request and disposes the certificate handler; by default Unity's
        /// Dispose also disposes the upload and download handlers.
        /// </summary>
        public void Dispose()
        {
            cancel.Cancel();
            certificateHandler?.Dispose();
        }
    }
}
