// Stands in for the HTTP side of the servers the app talks to: a loopback HttpListener that
// prints one line per request.
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Servers {
    /// <summary>
    /// Serves http://127.0.0.1:PORT/ between Start and Stop; subclasses answer the requests.
    /// </summary>
    public abstract class LoopbackServer {
        private readonly HttpListener listener = new HttpListener();
        private readonly string logName;

        public int Port { get; private set; }
        public string Address { get { return "http://127.0.0.1:" + Port; } }

        protected LoopbackServer(int port, string logName) {
            Port = port;
            this.logName = logName;
            listener.Prefixes.Add(Address + "/");
        }

        public void Start() {
            listener.Start();
            Task.Run(async () => {
                while (listener.IsListening) {
                    HttpListenerContext context;
                    try {
                        context = await listener.GetContextAsync();
                    } catch (Exception) {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(state => Serve(context));
                }
            });
        }

        public void Stop() { listener.Close(); }

        /// <summary>A failing request is aborted (the client sees a network error).</summary>
        private void Serve(HttpListenerContext context) {
            string line = string.Format("[{0}] {1} {2} ", logName, context.Request.HttpMethod, context.Request.RawUrl);
            try {
                Handle(context.Request, context.Response);
                Console.WriteLine(line + context.Response.StatusCode);
                context.Response.Close();
            } catch (Exception e) {
                Console.WriteLine(line + "failed: " + e.Message);
                context.Response.Abort();
            }
        }

        protected abstract void Handle(HttpListenerRequest request, HttpListenerResponse response);

        protected static void SendJson(HttpListenerResponse response, object value) {
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        protected static void SendNotFound(HttpListenerResponse response) {
            response.StatusCode = 404;
            SendJson(response, new { detail = "Not found." });
        }
    }
}
