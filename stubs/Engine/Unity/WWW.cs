// Stand-in for Unity's WWW (UnityEngine): an asynchronous HTTP GET or POST, or a file:// read,
// done once the reply is in. WWW_HOSTS ("name=host:port,...") sends a named host elsewhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWW : IDisposable {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private byte[] data = new byte[0];
        private string failure;
        private volatile bool done;

        public WWW(string url) : this(url, null, null) {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
            this.url = url;
            Task.Run(() => Fetch(url, postData, headers));
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>Null on success, "404 Not Found" on an HTTP error, the message on a failure.</summary>
        public string error { get { return done ? failure : null; } }

        /// <summary>
        /// Each read gives a new Texture2D that holds the raw reply bytes; Unity decodes a JPG or
        /// PNG reply into pixels.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(bytes); } }

        public void Dispose() {
            cancel.Cancel();
        }

        private async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers) {
            try {
                if (url.StartsWith("file://")) {
                    data = await File.ReadAllBytesAsync(url.Substring("file://".Length), cancel.Token);
                } else {
                    HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, MapHost(url));
                    if (postData != null) {
                        request.Content = new ByteArrayContent(postData);
                    }
                    if (headers != null) {
                        foreach (KeyValuePair<string, string> header in headers) {
                            if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null) {
                                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                            }
                        }
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token)) {
                        data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        if (!response.IsSuccessStatusCode) {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            } catch (Exception e) {
                failure = e.Message;
            }
            done = true;
        }

        private static string MapHost(string url) {
            string map = Environment.GetEnvironmentVariable("WWW_HOSTS");
            Uri uri;
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out uri)) {
                return url;
            }
            foreach (string entry in map.Split(',')) {
                string[] pair = entry.Split('=');
                if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) {
                    UriBuilder target = new UriBuilder(uri);
                    string[] hostPort = pair[1].Trim().Split(':');
                    target.Host = hostPort[0];
                    if (hostPort.Length > 1) {
                        target.Port = int.Parse(hostPort[1]);
                    }
                    return target.Uri.AbsoluteUri;
                }
            }
            return url;
        }
    }
}
