/*
 * Fetches video lists from a streaming server on the local network and feeds them into the shared
 * VideoSourceManager. ConnectToServer loads the server config from the given URL, stores it in
 * ConnectedServer, then posts to the config's list endpoint. The server version picks the parser:
 * versions 1 to 5 send a JSON array of folders with file paths, and any other version sends an
 * envelope of ready-made media objects. Each parsed video is added to the air-play category and to
 * its folder. Refresh and pushed-link requests reuse ConnectedServer and do nothing until it is
 * set.
 */
namespace VRPlayer.DataModels {
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using VRPlayer.MedaiPlayer;
    using Newtonsoft.Json;
    using Fabric.Crashlytics;
    using PluginUtils;

    public class AirPlayDataService {

        /// <summary>
        /// Receives the parsed videos and any pushed link; it is passed in by the caller and shared
        /// with it.
        /// </summary>
        private VideoSourceManager manager;
        public string LoadedAirPlayServer { get; set;}
        public LocalStreamingServerConfig ConnectedServer { get; set;}

        /// <summary>
        /// Folder list from the last version 1 to 5 parse, replaced on every parse.
        /// </summary>
        private List<LocalStreamingServerFloder> floders;
        /// <summary>
        /// Holds the text of the last failed request. It is never cleared here, so a later success
        /// leaves the old message in place.
        /// </summary>
        public string AirPlayError { get; set; }

        public AirPlayDataService (VideoSourceManager manager) {
            this.manager = manager;
        }

        /// <summary>
        /// Downloads the image at ThumbnailPath. The texture is assigned only when the request
        /// succeeds; on error the video keeps its current thumbnail.
        /// </summary>
        public IEnumerator CreateLocalStreamingThumbnail(BaseVideoMedia video){
            WWW www = new WWW(video.ThumbnailPath);
            yield return www;

            if(string.IsNullOrEmpty(www.error)){
                video.Thumbnail = www.texture;
            }
        }

        public IEnumerator DownloadLocalStreamingMetadata(BaseVideoMedia baseVideo){
            // Only air-play videos trigger a request; any other media type ends the coroutine at
            // once.
            if (baseVideo is AirPlayVideoMedia) {
                AirPlayVideoMedia video = (AirPlayVideoMedia)baseVideo;
                WWW www = new WWW (video.MetaDataAddress);
                yield return www;
                LocalStreamingVideoMetadata metadata = LocalStreamingVideoMetadata.CreateFromJSON (www.text);
                // A null parse result leaves the duration unchanged.
                if (metadata != null) {
                    // The metadata duration is in seconds and is stored as whole milliseconds; the
                    // cast truncates, so 12.3456 s becomes 12345.
                    video.UpdateLocalStreamingDuration ((int)(metadata.format.duration * 1000));
                }
            }
        }

        public IEnumerator ConnectToServer(string _location) {
            var location = new Uri (_location);
            // Server root: the same scheme, host and port as the config URL, with the path
            // replaced by "/". Old-format thumbnails are resolved against it.
            var remoteServer = new Uri (location, "/");
            WWW www = new WWW (location.AbsoluteUri);
            yield return www;
            // On a config failure, the error is stored, shown as a toast, logged to Crashlytics
            // and sent as an analytics event with the location. The coroutine then ends, leaving
            // ConnectedServer as it was.
            if (!string.IsNullOrEmpty(www.error))
            {
                AirPlayError = www.error;
                ToastUtils.Instance.ShowToast(www.error);
                Crashlytics.Log("air play error: " + www.error);
                Crashlytics.RecordCustomException("AirPlayConfigError", AirPlayError + " " + _location, "");
                Umeng.Event(Constants.UmengEventType.UNITY_AIRPLAYER_ERROR, new Dictionary<string, string>() {
                    {Constants.UmengEventType.UNITY_AIRPLAYER_ERROR_ERROR_CONTENT, AirPlayError + " " + _location}});
                yield break;
            }
            // ConnectedServer is set before the list request, so AirPlayConnected already reports
            // true if the list fetch below fails.
            ConnectedServer = LocalStreamingServerConfig.CreateFromJSON(www.text);

            Dictionary<string, string> headers = new Dictionary<string, string> ();
            headers.Add ("Version", "1");

            // With a one-byte body, WWW sends a POST carrying the Version header instead of a GET.
            www = new WWW (ConnectedServer.listEndpoint, new byte[1], headers);

            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                AirPlayError = www.error;
                ToastUtils.Instance.ShowToast(www.error);
                Crashlytics.Log("air play error: " + www.error);
                Crashlytics.RecordCustomException("AirPlayListError", AirPlayError + " " + _location, "");
                Umeng.Event(Constants.UmengEventType.UNITY_AIRPLAYER_ERROR, new Dictionary<string, string>() {
                    {Constants.UmengEventType.UNITY_AIRPLAYER_ERROR_ERROR_CONTENT, AirPlayError + " " + _location}});
                yield break;
            }
            // Versions 1 to 5 get the folder-list parser. Version 0, negative versions and 6 or
            // above use the envelope format.
            if (ConnectedServer.version >= 1 && ConnectedServer.version <= 5) {
                ParseLocalStreamingData (www, remoteServer);
            }else{
                ParseLocalStreamingDataV6(www);
            }
        }

        /// <summary>
        /// Asks the connected server for a pushed link. An error, an unparsable body or code 5006
        /// is ignored. Otherwise the link becomes a new local video with a fresh id, named after
        /// origin_url and pointing at the first url. If urls is empty or missing, Path stays unset.
        /// </summary>
        public IEnumerator RequestOutsideChain(){
            if (ConnectedServer != null) {
                // The URL is built by string concatenation, not by Uri resolution, so the address
                // is used exactly as stored.
                WWW www = new WWW (ConnectedServer.address + "/outsidechain");

                yield return www;
                if(string.IsNullOrEmpty(www.error)){
                    OutsideChainResult outsideChain = OutsideChainResult.CreateFromJSON (www.text);
                    if (outsideChain != null && outsideChain.code != 5006) {
                        Umeng.Event (Constants.UmengEventType.UNITY_RECEIVE_PC_PUSH);
                        manager.OutsideChain = outsideChain.result;
                        manager.OutsideChainVideo = new LocalVideoMedia ();
                        manager.OutsideChainVideo.Id = System.Guid.NewGuid ().ToString ();
                        manager.OutsideChainVideo.Name = outsideChain.result.origin_url;
                        if (outsideChain.result.urls!=null && outsideChain.result.urls.Count >0) {
                            manager.OutsideChainVideo.Path = outsideChain.result.urls [0];
                        }
                    } 
                } else {
                    Crashlytics.Log("air play error: " + www.error);
                }
            }
        }


        /// <summary>
        /// Does nothing when not connected; a failed request keeps the list as it is.
        /// </summary>
        public IEnumerator RefreshAirplayData(){
            if (ConnectedServer != null) {
                Dictionary<string, string> headers = new Dictionary<string, string> ();
                headers.Add ("Version", "1");
                WWW www = new WWW (ConnectedServer.listEndpoint, new byte[1], headers);
                yield return www;
                if (!string.IsNullOrEmpty(www.error)) {
                    AirPlayError = www.error;
                    yield break;
                }
                // Same version split as in ConnectToServer; the root URL for old-format thumbnails
                // is rebuilt from the stored address.
                if (ConnectedServer.version >= 1 && ConnectedServer.version <= 5) {
                    ParseLocalStreamingData (www, new Uri (new Uri (ConnectedServer.address), "/"));
                } else {
                    ParseLocalStreamingDataV6(www);
                }
            }
        }

        /// <summary>
        /// Only code 1 adds videos. Each entry is deserialized straight into a media object, so
        /// only RemoteServer, which is not a serialized field, has to be attached before it is
        /// added to its category and folder.
        /// </summary>
        public void ParseLocalStreamingDataV6(WWW www)
        {
            AirPlayResult airPlayResult = AirPlayResult.CreateFromJSON(www.text);
                if(airPlayResult.code == 1)
                {
                    List<AirPlayVideoMedia> airPlayMedias = airPlayResult.result;
                    foreach (AirPlayVideoMedia airPlayMedia in airPlayMedias) {
                        airPlayMedia.RemoteServer = ConnectedServer;
                        manager.AddVideoToCategory(airPlayMedia, MediaType.AIR_PLAY_VIDEO);
                        VideoFolder vf = manager.GetFolderFromVideo(airPlayMedia);
                        vf.AddVideo(airPlayMedia);
                    }
                }
        }

        /// <summary>
        /// Builds one video with a new GUID per file path, so parsing the same list again produces
        /// new ids. For example, \Movies\My%20Clip.mp4 becomes /Movies/My%20Clip.mp4, with the name
        /// "My Clip.mp4" and a thumbnail at /thumbnail/Movies/My%20Clip.mp4.jpg on the server root.
        /// </summary>
        public void ParseLocalStreamingData(WWW www, Uri remoteServer){
            floders = JsonConvert.DeserializeObject<List<LocalStreamingServerFloder>> (www.text);
                foreach (var floder in floders) {
                    foreach (var file in floder.files) {
                        var fileReplaced = file.Replace ("\\", "/");
                        // If the path has no slash, idx is -1 and Substring(0) keeps the whole
                        // path as the name.
                        int idx = fileReplaced.LastIndexOf ('/');
                        AirPlayVideoMedia video = AirPlayVideoMedia.Create (System.Guid.NewGuid ().ToString (),
                            Uri.UnescapeDataString (fileReplaced.Substring (idx + 1)),
                            fileReplaced,
                            new Uri (remoteServer, "/thumbnail" + fileReplaced + ".jpg").AbsoluteUri,
                            ConnectedServer,
                            floder.subtitles);
                        manager.AddVideoToCategory (video, MediaType.AIR_PLAY_VIDEO);
                        VideoFolder vf = manager.GetFolderFromVideo (video);
                        vf.AddVideo (video);
                    }
                }
        }

        /// <summary>
        /// True once a config has been parsed, whether or not the list request that followed
        /// succeeded.
        /// </summary>
        public bool AirPlayConnected(){
            return ConnectedServer != null;
        }
    }
}
