// Stands in for the PC media server on the LAN: shares a folder of videos (list, files, metadata,
// thumbnails) and hands out the link its user last pushed. Versions 1..5 list bare folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Linq;
using System.Threading;
using MediaFiles;
using Newtonsoft.Json.Linq;

namespace Servers {
    public class MediaServer : LoopbackServer {
        private readonly string root;
        private readonly int version;
        private readonly string uuid = Guid.NewGuid().ToString();
        private string pushed;

        public MediaServer(int port, string folder, int version = 6) : base(port, "lan") {
            root = Path.GetFullPath(folder).TrimEnd('/', '\\');
            this.version = version;
        }

        /// <summary>What the PC's user does: the next /outsidechain answers this link, once.</summary>
        public void Push(string url) { Interlocked.Exchange(ref pushed, url); }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response) {
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            string url = request.QueryString["url"];
            string file = null;
            if (path == "/push" && !string.IsNullOrEmpty(url)) {
                Push(url);
                SendJson(response, new { code = 0, message = "ok" });
            } else if (path == "/list" && request.HttpMethod == "POST") {
                SendJson(response, List());
            } else if (request.HttpMethod != "GET") {
                SendNotFound(response);
            } else if (path == "/") {
                SendJson(response, new { version, address = Address, serverName = "Media Server", serverUuid = uuid, listEndpoint = Address + "/list" });
            } else if (path == "/outsidechain") {
                url = Interlocked.Exchange(ref pushed, null);
                if (url == null) {
                    SendJson(response, new { code = 5006, message = "no push" });
                } else {
                    SendJson(response, new { code = 0, message = "ok", result = new { origin_url = url, urls = new[] { url } } });
                }
            } else if (path.StartsWith("/metadata/") && (file = Resolve(path.Substring(9))) != null) {
                SendJson(response, new { format = new { duration = Mp4Header.ReadDurationSeconds(file), size = new FileInfo(file).Length }, streams = new object[0] });
            } else if (path.StartsWith("/thumbnail/") && path.EndsWith(".jpg")) {
                file = Resolve(path.Substring(10, path.Length - 14));
                SendFile(response, file == null ? null : Path.ChangeExtension(file, ".jpg"));
            } else {
                SendFile(response, Resolve(path));
            }
        }

        private static void SendFile(HttpListenerResponse response, string file) {
            if (file == null || !File.Exists(file)) {
                SendNotFound(response);
                return;
            }
            using (FileStream stream = File.OpenRead(file)) {
                response.ContentLength64 = stream.Length;
                stream.CopyTo(response.OutputStream);
            }
        }

        /// <summary>The existing file at that "/" path below the shared folder; null outside it.</summary>
        private string Resolve(string relative) {
            string full = Path.GetFullPath(Path.Combine(root, relative.TrimStart('/')));
            return full.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(full) ? full : null;
        }

        private string Relative(string full) {
            return full == root ? "" : Path.GetRelativePath(root, full).Replace(Path.DirectorySeparatorChar, '/');
        }

        /// <summary>Each segment URL-escaped and preceded by the separator.</summary>
        private static string Escape(string relative, string separator) {
            return string.Concat(relative.Split('/').Select(segment => separator + Uri.EscapeDataString(segment)));
        }

        /// <summary>
        /// A folder each (root first): for 1..5 [{files:["\\M\\a%20b.mp4"], subtitles:["a.srt"]}],
        /// else {code:1, message, result:[video with absolute URLs, parentPath "/M"]}.
        /// </summary>
        private object List() {
            JArray folders = new JArray();
            JArray videos = new JArray();
            List<string> dirs = new List<string>(Directory.GetDirectories(root, "*", new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true }));
            dirs.Sort(StringComparer.Ordinal);
            dirs.Insert(0, root);
            foreach (string dir in dirs) {
                List<string> files = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).ToList();
                List<string> subtitles = files.Where(f => f.EndsWith(".srt") || f.EndsWith(".ass")).Select(Path.GetFileName).ToList();
                JArray names = new JArray();
                foreach (string file in files.Where(Mp4Header.IsVideo)) {
                    string relative = Relative(file);
                    names.Add(Escape(relative, "\\"));
                    videos.Add(JObject.FromObject(new {
                        id = Guid.NewGuid().ToString(),
                        name = Path.GetFileName(file),
                        thumbnailPath = File.Exists(Path.ChangeExtension(file, ".jpg")) ? Address + "/thumbnail" + Escape(relative, "/") + ".jpg" : "",
                        duration = 0,
                        path = "/" + relative,
                        filePath = Address + Escape(relative, "/"),
                        parentPath = dir == root ? "" : "/" + Relative(dir),
                        fileSize = new FileInfo(file).Length,
                        subtitles
                    }));
                }
                if (names.Count > 0) {
                    folders.Add(JObject.FromObject(new { files = names, subtitles }));
                }
            }
            if (version >= 1 && version <= 5) {
                return folders;
            }
            return new { code = 1, message = "ok", result = videos };
        }
    }
}
