/*
 * Serializable shapes for the streaming server's responses and for the video media built from
 * them. The config, pushed-link, envelope and metadata types each parse with Unity's JsonUtility
 * through a static CreateFromJSON; the folder list is read with Json.NET by AirPlayDataService.
 * AirPlayVideoMedia derives its playback, metadata and subtitle URLs from its RemoteServer config
 * and branches on the server version. For versions 1 to 5 it resolves the stored path against the
 * server address; for other versions it uses fields the server sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace VRPlayer.DataModels {
    [Serializable]
    public class LocalStreamServerFloders {
        public List<LocalStreamingServerFloder> floders;
    }

    [Serializable]
    public class LocalStreamingServerFloder {
        public List<string> files;
        public List<string> subtitles;
    }

    [Serializable]
    public class LocalStreamingServerConfig {
        /// <summary>
        /// Selects both the list format and the URL scheme. Versions 1 to 5 are the old format;
        /// anything else, including the default 0 when the key is missing, is the newer one.
        /// </summary>
        public int version;
        public string address;
        public string serverName;
        public string serverUuid;
        /// <summary>
        /// Used as-is as the URL of the list request, so it has to be absolute.
        /// </summary>
        public string listEndpoint;

        /// <summary>
        /// Fields missing from the JSON keep their default values.
        /// </summary>
        public static LocalStreamingServerConfig CreateFromJSON (string jsonString) {
            return JsonUtility.FromJson<LocalStreamingServerConfig> (jsonString);
        }
    }

    [Serializable]
    public class OutsideChainResult{
        /// <summary>
        /// The caller ignores the result when code is 5006.
        /// </summary>
        public int code;
        public string message;
        public OutsideChain result;
        public static OutsideChainResult CreateFromJSON (string jsonString) {
            return JsonUtility.FromJson<OutsideChainResult> (jsonString);
        }
    }

    [Serializable]
    public class AirPlayResult{
        /// <summary>
        /// The caller adds videos only when code is 1.
        /// </summary>
        public int code;
        public string message;
        public List<AirPlayVideoMedia> result;

        public static AirPlayResult CreateFromJSON (string jsonString) {
            return JsonUtility.FromJson<AirPlayResult> (jsonString);
        }
    }

    [Serializable]
    public class OutsideChain {
        public string origin_url;
        public List<string> urls;
    }

    [Serializable]
    public class LocalStreamingVideoMetadata {

        [Serializable]
        public class Stream
        {
            public int index;
            public string codec_name;
            public string codec_type;
            public int width;
            public int height;
        }

        [Serializable]
        public class Format
        {
            /// <summary>
            /// In seconds; the caller multiplies it by 1000 and stores milliseconds.
            /// </summary>
            public double duration;
            public long size;

        }

        public List<object> programs;
        public List<Stream> streams;
        public Format format;

        public static LocalStreamingVideoMetadata CreateFromJSON (string jsonString) {
            return JsonUtility.FromJson<LocalStreamingVideoMetadata> (jsonString);
        }
    }

    [Serializable]
    public class AirPlayVideoMedia : BaseVideoMedia {

        /// <summary>
        /// Together with the name, builds the metadata URL for servers outside versions 1 to 5.
        /// </summary>
        public string parentPath;

        /// <summary>
        /// Returned unchanged as Path for servers outside versions 1 to 5.
        /// </summary>
        public string filePath;

        public long fileSize;

        public AirPlayVideoMedia () {
        }

        public long FileSize
        {
            get
            {
                return this.fileSize;
            }
            set
            {
                this.fileSize = value;
            }
        }

        public string ParentPath
        {
            get
            {
                return this.parentPath;
            }
            set
            {
                this.parentPath = value;
            }
        }

        /// <summary>
        /// An auto-property, so JsonUtility does not fill it. It must be set before Path,
        /// MetaDataAddress or CurrentSubtitle is read, because each of them throws when it is null.
        /// </summary>
        public LocalStreamingServerConfig RemoteServer { get; set; }

        public string RemoteServerAddress
        {
            get
            {
                return RemoteServer == null ? null : RemoteServer.address;
            }
        }

        public string MetaDataAddress {
            get {
                if (RemoteServer == null) {
                    throw new Exception ("RemoteServer Not Null");
                }

                if (RemoteServer.version >= 1 && RemoteServer.version <= 5) {
                    // Uses base.Path, the raw stored path, rather than the resolved URL: a stored
                    // /Movies/a.mp4 gives /metadata/Movies/a.mp4 on the server root.
                    return new Uri (new Uri (RemoteServerAddress), "/metadata" + base.Path).AbsoluteUri;
                } else {
                    return new Uri (new Uri (RemoteServerAddress), "/metadata" + this.parentPath + "/" + this.name).AbsoluteUri;
                }

            }
        }

        /// <summary>
        /// The setter stores the raw path and the getter resolves it on every read. A leading slash
        /// replaces any path in the address, so /Movies/a.mp4 resolves to that path at the server's
        /// root.
        /// </summary>
        public override string Path {
            get {
                if (RemoteServer == null) {
                    throw new Exception ("RemoteServer Not Null");
                }

                if (RemoteServer.version >= 1 && RemoteServer.version <= 5) {
                    return new Uri (new Uri (RemoteServerAddress), base.Path).AbsoluteUri;
                } else {
                    return this.filePath;
                }
            }
            set {
                base.Path = value;
            }
        }

        /// <summary>
        /// Keeps the resolved Path up to and including its last slash and appends the subtitle
        /// name, so a Path ending /Movies/a.mp4 with subtitle a.srt gives .../Movies/a.srt.
        /// </summary>
        public override string CurrentSubtitle {
            get {
                if (RemoteServer == null) {
                    throw new Exception ("RemoteServer Not Null");
                }
                if (currentSubtitle == null) {
                    return null;
                } else {
                    var idx = this.Path.LastIndexOf ('/');
                    var path = this.Path.Substring(0, idx+1);
                    return new Uri (new Uri (RemoteServerAddress), path + currentSubtitle).AbsoluteUri; 
                }
            }
        }

        /// <summary>
        /// Used for version 1 to 5 lists: the path is the slash-normalised server path, stored raw
        /// and resolved against connectedServer when read.
        /// </summary>
        public static AirPlayVideoMedia Create (string id, string name, string path, string thumbnailPath, LocalStreamingServerConfig connectedServer, List<string> subtitles) {
            AirPlayVideoMedia video = new AirPlayVideoMedia ();
            video.Id = id;
            video.Name = name;
            video.Path = path;
            video.ThumbnailPath = thumbnailPath;
            video.RemoteServer = connectedServer;
            video.InitSubtitle (subtitles);
            return video;
        }

        /// <summary>
        /// Ignores the duration unless the video has a server config.
        /// </summary>
        public void UpdateLocalStreamingDuration(Int32 duration){
            if (RemoteServer != null) {
                Duration = duration;
            }
        }
    }
}
