// Stands in for the online video service (HttpConstant.SERVER_ADDRESS): featured categories, their
// videos and the help video, from a small JSON data file: categories {id, name:[zh, en]}, videos
// {id, category_id, title:[zh, en], ...} and guide (the help video). lang=0 picks Chinese.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Servers {
    public class VideoServiceServer : LoopbackServer {
        private readonly JObject data;

        /// <summary>A null data file means data/service.json beside the program.</summary>
        public VideoServiceServer(int port, string dataFile) : base(port, "service") {
            data = JObject.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data", "service.json")));
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response) {
            string path = request.Url.AbsolutePath;
            int lang = request.QueryString["lang"] == "0" ? 0 : 1;
            string categoryId = request.QueryString["category_id"];
            JToken found = null;
            if (request.HttpMethod != "GET") {
                // Not served.
            } else if (path == "/video/categories/") {
                found = Page(data["categories"], lang);
            } else if (path == "/video/videos/" && Find("categories", categoryId) != null) {
                found = Page(data["videos"].Where(video => (string)video["category_id"] == categoryId), lang);
            } else if (path.StartsWith("/video/videos/") && path.EndsWith("/") && path.Length > 15) {
                found = Localize(Find("videos", path.Substring(14, path.Length - 15)), lang);
            } else if (path == "/guide/video/") {
                found = Localize(data["guide"], lang);
            }
            if (found == null) {
                SendNotFound(response);
            } else {
                SendJson(response, found);
            }
        }

        private static JObject Page(IEnumerable<JToken> items, int lang) {
            JArray results = new JArray(items.Select(item => Localize(item, lang)));
            return new JObject { { "count", results.Count }, { "next", null }, { "previous", null }, { "results", results } };
        }

        private JToken Find(string list, string id) {
            return data[list].FirstOrDefault(item => (string)item["id"] == id);
        }

        /// <summary>A copy with name and title in that language, without category_id.</summary>
        private static JToken Localize(JToken item, int lang) {
            if (item == null) {
                return null;
            }
            JObject copy = (JObject)item.DeepClone();
            copy.Remove("category_id");
            foreach (JProperty text in copy.Properties().Where(p => p.Value is JArray && (p.Name == "name" || p.Name == "title")).ToList()) {
                text.Value = text.Value[lang];
            }
            return copy;
        }
    }
}
