using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Fabric.Crashlytics;
using PluginUtils;
using Servers;
using UnityEngine;
using UnityEngine.Analytics;
using VRPlayer.Constants;
using VRPlayer.DataModels;
using VRPlayer.MedaiPlayer;
using Xunit;

namespace VRPlayer.Tests
{
    /// <summary>
    /// The data services that VideoSourceWrapper creates, run against the stand-ins of the
    /// phone, the online service and the LAN media server on loopback ports.
    /// </summary>
    public class DataServiceTests : IDisposable
    {
        /// <summary>
        /// Every server started through Start is added here, so Dispose can stop it even when an
        /// assertion fails partway through a test.
        /// </summary>
        private readonly List<LoopbackServer> servers = new List<LoopbackServer>();
        private readonly VideoSourceWrapper wrapper;
        private readonly VideoSourceManager manager;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh service on its own
        /// free port.
        /// </summary>
        public DataServiceTests()
        {
            Support.Reset();
            int port = Support.FreePort();
            Start(new VideoServiceServer(port, Support.ServiceData));
            // Pairs the service's host name with the loopback port. Tests that need a dead or
            // altered service set this variable again before they make requests.
            Environment.SetEnvironmentVariable("WWW_HOSTS", "api.video-service.example=127.0.0.1:" + port);
            wrapper = VideoSourceWrapper.Instance;
            manager = VideoSourceManager.Instance;
        }

        public void Dispose()
        {
            servers.ForEach(server => server.Stop());
        }

        private T Start<T>(T server) where T : LoopbackServer
        {
            server.Start();
            servers.Add(server);
            return server;
        }

        private MediaServer StartLan(int version, string folder = null)
        {
            // With no folder given, the server shares Support.Videos, the same tree the
            // local-video test scans.
            return Start(new MediaServer(Support.FreePort(), folder ?? Support.Videos, version));
        }

        private void Run(System.Collections.IEnumerator coroutine)
        {
            bool done = false;
            // Then sets the flag only after it has yielded the given coroutine, so the wait covers
            // all of that coroutine's work.
            wrapper.StartCoroutine(Then(coroutine, () => done = true));
            // The wait also ends as soon as Engine records an exception, so a coroutine that
            // throws stops the wait rather than leaving done false.
            Support.RunUntil(() => done || Engine.LastException != null);
            Assert.Null(Engine.LastException);
        }

        private static System.Collections.IEnumerator Then(System.Collections.IEnumerator coroutine, Action done)
        {
            yield return coroutine;
            done();
        }

        private List<BaseVideoMedia> Videos(MediaType type)
        {
            return manager.VideoCategoryDict()[type].VideoMediaList;
        }

        [Fact]
        public void LocalVideosFillTheCategoryAndTheirFolders()
        {
            bool searched = false;
            // The latch waits until a search has been seen to start and then to end. For
            // IsSearching polled as false, true, false, the condition gives false, false, true.
            // Without the latch, the first poll would pass before the search had begun.
            Support.RunUntil(() => (searched |= manager.IsSearching) && !manager.IsSearching);

            Assert.Equal(4, Videos(MediaType.LOCAL_VIDEO).Count);
            BaseVideoMedia seaTrip = Videos(MediaType.LOCAL_VIDEO).Single(v => v.Name == "Sea Trip.mp4");
            Assert.Equal(90000, seaTrip.Duration);
            Assert.EndsWith("Movies/Sea Trip.jpg", seaTrip.ThumbnailPath);
            // Names are sorted ordinally before the comparison, so the order in which GetFolders
            // returns them does not matter.
            Assert.Equal(new[] { "Clips", "Movies", "videos" },
                manager.GetFolders(MediaType.LOCAL_VIDEO).Select(f => f.FolderName).OrderBy(n => n, StringComparer.Ordinal));
            // Sea Trip's folder holds two of the four videos.
            Assert.Equal(2, manager.GetFolderFromVideo(seaTrip).VideoMediaList.Count);

            // The video_count in the analytics event must match the four videos counted above.
            var loaded = Analytics.Events.Single(e => e.name == "video_loaded");
            Assert.Equal(4, loaded.data["video_count"]);
        }

        [Fact]
        public void FeaturedVideosComeFromTheOnlineService()
        {
            Run(wrapper.SampleDataService.RequestFeatureData());

            Assert.True(wrapper.SampleDataService.IsLoadedFeatured);
            Assert.Equal(3, wrapper.SampleDataService.GetFeaturedCategories().Count);
            // The current category must be set before CurrentVideoList, because that list is read
            // for it.
            manager.CurrentCategory = MediaType.FEATURED_VIDEO;
            List<BaseVideoMedia> shown = manager.CurrentVideoList();
            Assert.Equal(new[] { "City Night", "Under the Sea", "Snow Sunrise" }, shown.Select(v => v.Name));
            // The first video plays its FHD file; the next line checks that its current source
            // reports the same quality.
            Assert.EndsWith("101-fhd.mp4", shown[0].Path);
            Assert.Equal("FHD", ((FeaturedVideoMedia)shown[0]).CurrentSource.Transform());
        }

        [Fact]
        public void AFailingCategoryRequestAddsNothing()
        {
            // A free port with no server started on it, so every request to the service fails.
            Environment.SetEnvironmentVariable("WWW_HOSTS", "api.video-service.example=127.0.0.1:" + Support.FreePort());
            Run(wrapper.SampleDataService.RequestFeatureData());
            Assert.False(wrapper.SampleDataService.IsLoadedFeatured);
        }

        /// <summary>The online service with category 1's videos and the help video gone.</summary>
        private class FailingService : VideoServiceServer
        {
            /// <summary>
            /// Reads the same data file as the normal service; only the answers in Handle differ.
            /// </summary>
            public FailingService(int port) : base(port, Support.ServiceData) { }

            protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
            {
                // Answers 404 to the video list of category 1 and to the help video, and serves
                // every other request as usual.
                if (request.QueryString["category_id"] == "1" || request.Url.AbsolutePath == "/guide/video/")
                {
                    SendNotFound(response);
                }
                else
                {
                    base.Handle(request, response);
                }
            }
        }

        [Fact]
        public void FailingServiceRequestsAreSkipped()
        {
            int port = Start(new FailingService(Support.FreePort())).Port;
            Environment.SetEnvironmentVariable("WWW_HOSTS", "api.video-service.example=127.0.0.1:" + port);
            Run(wrapper.SampleDataService.RequestFeatureData());
            // Of the three categories served, the one whose video request got 404 is left out of
            // the featured list.
            Assert.Equal(new[] { "Scenery", "Sports" }, wrapper.SampleDataService.GetFeaturedCategories().Select(c => c.name));

            Run(wrapper.SampleDataService.RequestFeatureVideoDataById("999"));
            // The by-id request finds no video, so IntentVideo stays null.
            Assert.Null(manager.IntentVideo);
            Run(wrapper.NoviceHelpDataService.RequestNoviceVideo());
            // The guide request gets 404, so no help video is set.
            Assert.Null(manager.NoviceHelpVideo);
        }

        [Fact]
        public void NoviceHelpVideoIsFetched()
        {
            Run(wrapper.NoviceHelpDataService.RequestNoviceVideo());
            Assert.Equal("Getting Started", manager.NoviceHelpVideo.Name);
            Assert.EndsWith("900-hd.mp4", manager.NoviceHelpVideo.Path);
        }

        [Fact]
        public void LanServerVideosArriveWithFoldersDurationsAndThumbnails()
        {
            MediaServer lan = StartLan(6);
            // Connects with the server's root address and its trailing slash; the root answer
            // gives the list endpoint.
            Run(wrapper.AirPlayDataService.ConnectToServer(lan.Address + "/"));

            List<BaseVideoMedia> videos = Videos(MediaType.AIR_PLAY_VIDEO);
            Assert.Equal(4, videos.Count);
            Assert.Equal(3, manager.GetFolders(MediaType.AIR_PLAY_VIDEO).Count);
            BaseVideoMedia seaTrip = videos.Single(v => v.Name == "Sea Trip.mp4");
            // The space is escaped as %20, as in the filePath that the version 6 list answer
            // gives.
            Assert.Equal(lan.Address + "/Movies/Sea%20Trip.mp4", seaTrip.Path);

            Run(wrapper.AirPlayDataService.DownloadLocalStreamingMetadata(seaTrip));
            Run(wrapper.AirPlayDataService.CreateLocalStreamingThumbnail(seaTrip));
            Assert.Equal(90000, seaTrip.Duration);
            Assert.NotNull(seaTrip.Thumbnail);
        }

        [Fact]
        public void OlderLanServerListsBareFolders()
        {
            // Versions 1 to 5 answer the list request with bare folders, so the client must build
            // each URL itself.
            MediaServer lan = StartLan(3);
            Run(wrapper.AirPlayDataService.ConnectToServer(lan.Address + "/"));

            BaseVideoMedia city = Videos(MediaType.AIR_PLAY_VIDEO).Single(v => v.Name == "City.mp4");
            Assert.Equal(lan.Address + "/Movies/City.mp4", city.Path);
            // The client appends ".jpg" to the whole video path. The server strips "/thumbnail"
            // (10 characters) and ".jpg" (4 characters) from this path, which leaves
            // "/Movies/City.mp4", and then sends City.jpg.
            Assert.Equal(lan.Address + "/thumbnail/Movies/City.mp4.jpg", city.ThumbnailPath);
            // The subtitle URL is built from the folder's subtitle list, with the space escaped.
            Assert.Equal(lan.Address + "/Movies/Sea%20Trip.srt", Videos(MediaType.AIR_PLAY_VIDEO).Single(v => v.Name == "Sea Trip.mp4").CurrentSubtitle);
            Run(wrapper.AirPlayDataService.DownloadLocalStreamingMetadata(city));
            Assert.Equal(125000, city.Duration);

            Run(wrapper.AirPlayDataService.RefreshAirplayData());
            // Refreshing the same server still gives four videos, not eight.
            Assert.Equal(4, Videos(MediaType.AIR_PLAY_VIDEO).Count);
        }

        [Fact]
        public void RefreshPicksUpNewlySharedVideos()
        {
            // A fresh temporary share, so files can be added to it between the connect and the
            // refresh.
            string share = Path.Combine(Path.GetTempPath(), "vrplayer-share-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(share);
            File.Copy(Path.Combine(Support.Videos, "Intro.mp4"), Path.Combine(share, "Intro.mp4"));
            MediaServer lan = StartLan(6, share);
            Run(wrapper.AirPlayDataService.ConnectToServer(lan.Address + "/"));
            Assert.Single(Videos(MediaType.AIR_PLAY_VIDEO));

            File.Copy(Path.Combine(Support.Videos, "Clips", "Cat.mp4"), Path.Combine(share, "Cat.mp4"));
            Run(wrapper.AirPlayDataService.RefreshAirplayData());
            Assert.Equal(2, Videos(MediaType.AIR_PLAY_VIDEO).Count);
            Directory.Delete(share, true);

            // With the server stopped, the refresh fails. The two videos already loaded stay in
            // place, and AirPlayError is set.
            lan.Stop();
            Run(wrapper.AirPlayDataService.RefreshAirplayData());
            Assert.Equal(2, Videos(MediaType.AIR_PLAY_VIDEO).Count);
            Assert.NotNull(wrapper.AirPlayDataService.AirPlayError);
        }

        [Fact]
        public void UnreachableLanServerReportsTheError()
        {
            // A free port where nothing listens, so the connection fails.
            string server = "http://127.0.0.1:" + Support.FreePort() + "/";
            Run(wrapper.AirPlayDataService.ConnectToServer(server));

            Assert.False(wrapper.AirPlayDataService.AirPlayConnected());
            Assert.NotNull(wrapper.AirPlayDataService.AirPlayError);
            // The error text is also what the user sees, as the only toast.
            Assert.Equal(wrapper.AirPlayDataService.AirPlayError, ToastUtils.Toasts.Single());
            Assert.Equal("AirPlayConfigError", Crashlytics.Exceptions.Single().name);
            var error = Umeng.Events.Single(e => e.eventId == UmengEventType.UNITY_AIRPLAYER_ERROR);
            // The error content recorded for Umeng ends with the address the client tried.
            Assert.EndsWith(server, error.attributes[UmengEventType.UNITY_AIRPLAYER_ERROR_ERROR_CONTENT]);
        }

        [Fact]
        public void FailingListRequestReportsTheError()
        {
            string config = Path.Combine(Path.GetTempPath(), "vrplayer-config-" + Guid.NewGuid().ToString("N") + ".json");
            // A file that looks like the server's root answer, whose listEndpoint is a free port
            // with nothing listening. The connect step succeeds from the file, and only the list
            // request fails.
            File.WriteAllText(config, "{\"version\":6,\"address\":\"http://127.0.0.1:1\",\"listEndpoint\":\"http://127.0.0.1:"
                + Support.FreePort() + "/list\"}");
            Run(wrapper.AirPlayDataService.ConnectToServer(new Uri(config).AbsoluteUri));
            File.Delete(config);

            Assert.Empty(Videos(MediaType.AIR_PLAY_VIDEO));
            Assert.Equal("AirPlayListError", Crashlytics.Exceptions.Single().name);
            // The failing list request leaves exactly one toast.
            Assert.Single(ToastUtils.Toasts);
        }

        [Fact]
        public void PushedLinkBecomesTheOutsideChainOnce()
        {
            MediaServer lan = StartLan(6);
            Run(wrapper.AirPlayDataService.ConnectToServer(lan.Address + "/"));

            Run(wrapper.AirPlayDataService.RequestOutsideChain());
            // With nothing pushed yet, the server answers code 5006, and OutsideChain stays null.
            Assert.Null(manager.OutsideChain);

            string link = lan.Address + "/Clips/Cat.mp4";
            lan.Push(link);
            // Called on the wrapper rather than through Run, so the test waits on
            // wrapper.OutsideChain instead of a coroutine.
            wrapper.RequestOutsideChain();
            Support.RunUntil(() => wrapper.OutsideChain != null);
            Assert.Equal(link, manager.OutsideChainVideo.Name);
            Assert.Equal(link, manager.OutsideChain.urls.Single());
            // Receiving the pushed link also records a Umeng event.
            Assert.Contains(Umeng.Events, e => e.eventId == UmengEventType.UNITY_RECEIVE_PC_PUSH);
        }
    }
}
