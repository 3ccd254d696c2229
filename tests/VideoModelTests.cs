/*
 * Checks the video data models in isolation: render type, last-watched position and subtitle state
 * kept in PlayerPrefs under keys built from the video's path, equality by path, AirPlay URL
 * building per server version, and featured source selection. Small helpers for quality labels,
 * subtitle text, stream copying and Java track lists are also covered. Tests build their videos
 * through Local or from JSON, and read values back from fresh instances to show what was saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VRPlayer.Constants;
using VRPlayer.DataModels;
using SubtitlesParser.Classes;
using Xunit;

namespace VRPlayer.Tests
{
    public class VideoModelTests
    {
        public VideoModelTests()
        {
            // Saved values are keyed by video path, so clearing first keeps one test's a.mp4
            // settings out of the next test.
            PlayerPrefs.DeleteAll();
        }

        private static LocalVideoMedia Local(string name)
        {
            // Every video made here lives under /sdcard/Movies/ with a duration of 90000, the
            // bound that the LastWatched test clamps to.
            return new LocalVideoMedia("1", name, "/sdcard/Movies/", "", "h", 90000, 10);
        }

        [Fact]
        public void RenderTypeDefaultsToMonoAndIsSavedPerVideo()
        {
            LocalVideoMedia video = Local("a.mp4");
            // Nothing is saved yet, so the type starts as MONO; 360 projection plus UpDown stereo
            // then gives PANORAMIC_STEREO_OU.
            Assert.Equal(VideoRenderType.MONO, video.RenderType);
            video.SetProjection(VideoProjectionType._360);
            video.SetStereo(VideoStereoType.UpDown);
            Assert.Equal(VideoRenderType.PANORAMIC_STEREO_OU, video.RenderType);
            Assert.True(video.IsStereoRenderType);

            // Fresh instances read the saved type back: a.mp4 keeps its change, while b.mp4 has
            // nothing saved and stays MONO.
            Assert.Equal(VideoRenderType.PANORAMIC_STEREO_OU, Local("a.mp4").RenderType);
            Assert.Equal(VideoRenderType.MONO, Local("b.mp4").RenderType);
        }

        [Fact]
        public void BadSavedRenderTypeIsReplacedAndInvalidValueRefused()
        {
            // An unrecognised saved value is read as MONO, and MONO is written back over it.
            PlayerPrefs.SetString("/sdcard/Movies/a.mp4:RenderType", "cube");
            LocalVideoMedia video = Local("a.mp4");
            Assert.Equal(VideoRenderType.MONO, video.RenderType);
            Assert.Equal(VideoRenderType.MONO, PlayerPrefs.GetString("/sdcard/Movies/a.mp4:RenderType"));
            // Only the VideoRenderType constants are accepted; any other string throws.
            Assert.Throws<ArgumentException>(() => video.RenderType = "Mono");
        }

        [Theory]
        [InlineData(VideoRenderType.ONE_EIGHTY_STEREO_SBS, VideoProjectionType.NONE, VideoRenderType.STEREO_SBS)]
        [InlineData(VideoRenderType.PANORAMIC_STEREO_OU, VideoProjectionType._180, VideoRenderType.ONE_EIGHTY_STEREO_OU)]
        [InlineData(VideoRenderType.ONE_EIGHTY, VideoProjectionType._360, VideoRenderType.PANORAMIC)]
        public void SetProjectionKeepsTheStereoLayout(string from, VideoProjectionType projection, string to)
        {
            // Each row changes only the projection part; for example ONE_EIGHTY_STEREO_SBS with
            // NONE keeps side-by-side and gives STEREO_SBS.
            LocalVideoMedia video = Local("a.mp4");
            video.RenderType = from;
            video.SetProjection(projection);
            Assert.Equal(to, video.RenderType);
        }

        [Theory]
        [InlineData(VideoRenderType.PANORAMIC_STEREO_SBS, VideoStereoType.NONE, VideoRenderType.PANORAMIC)]
        [InlineData(VideoRenderType.STEREO_OU, VideoStereoType.LeftRight, VideoRenderType.STEREO_SBS)]
        [InlineData(VideoRenderType.ONE_EIGHTY, VideoStereoType.UpDown, VideoRenderType.ONE_EIGHTY_STEREO_OU)]
        public void SetStereoKeepsTheProjection(string from, VideoStereoType stereo, string to)
        {
            // Each row swaps only the stereo part, for example ONE_EIGHTY with UpDown gives
            // ONE_EIGHTY_STEREO_OU, and the stereo flag is true exactly when the new stereo type
            // isn't NONE.
            LocalVideoMedia video = Local("a.mp4");
            video.RenderType = from;
            video.SetStereo(stereo);
            Assert.Equal(to, video.RenderType);
            Assert.Equal(stereo != VideoStereoType.NONE, video.IsStereoRenderType);
        }

        [Fact]
        public void LastWatchedIsClampedToTheDurationAndSaved()
        {
            LocalVideoMedia video = Local("a.mp4");
            // 120000 is past the 90000 duration and is stored as 90000, and -5 is stored as 0;
            // both are read from fresh instances, so the clamped value is what was saved.
            video.LastWatched = 120000;
            Assert.Equal(90000, Local("a.mp4").LastWatched);
            video.LastWatched = -5;
            Assert.Equal(0, Local("a.mp4").LastWatched);
            // A saved value that doesn't parse reads as 0.
            PlayerPrefs.SetString("/sdcard/Movies/a.mp4:LastWatched", "x");
            Assert.Equal(0, video.LastWatched);
        }

        [Fact]
        public void SubtitleWhoseNameMatchesTheVideoIsChosen()
        {
            LocalVideoMedia video = Local("Sea Trip.mp4");
            // Of the names matching the video, the .ass file comes first and is chosen; a later
            // list with no match keeps that choice.
            video.InitSubtitle(new List<string> { "Other.srt", "Sea Trip.ass", "Sea Trip.srt" });
            Assert.Equal("Sea Trip.ass", video.CurrentSubtitle);
            video.InitSubtitle(new List<string> { "Other.srt" });
            Assert.Equal("Sea Trip.ass", video.CurrentSubtitle);
        }

        [Fact]
        public void VideosAreEqualByPath()
        {
            LocalVideoMedia a = Local("a.mp4");
            // A different id, thumbnail and numbers but the same folder and name, so the two are
            // equal with equal hashes.
            LocalVideoMedia same = new LocalVideoMedia("2", "a.mp4", "/sdcard/Movies/", "t.jpg", "x", 1, 1);
            Assert.Equal(a, same);
            Assert.Equal(a.GetHashCode(), same.GetHashCode());
            Assert.NotEqual(a, Local("b.mp4"));

            VideoCategory category = new VideoCategory();
            // Adding the equal video again leaves a single entry.
            category.AddVideo(a);
            category.AddVideo(same);
            Assert.Single(category.VideoMediaList);
        }

        [Fact]
        public void AirPlayUrlsFollowTheServerVersion()
        {
            // Version 6 serves files under /files/ and metadata under /metadata/; the subtitle
            // takes the parent path and also sits under /files/.
            LocalStreamingServerConfig v6 = new LocalStreamingServerConfig { version = 6, address = "http://127.0.0.1:8000" };
            AirPlayVideoMedia video = AirPlayVideoMedia.Create("1", "a.mp4", "/M/a.mp4", "", v6, new List<string> { "a.srt" });
            video.parentPath = "/M";
            video.filePath = "http://127.0.0.1:8000/files/M/a.mp4";
            Assert.Equal("http://127.0.0.1:8000/files/M/a.mp4", video.Path);
            Assert.Equal("http://127.0.0.1:8000/metadata/M/a.mp4", video.MetaDataAddress);
            Assert.Equal("http://127.0.0.1:8000/files/M/a.srt", video.CurrentSubtitle);

            // Version 3 puts the path right after the address with no /files/ prefix, while
            // metadata still uses /metadata/; the subtitle name "a b.srt" comes out as a%20b.srt.
            LocalStreamingServerConfig v3 = new LocalStreamingServerConfig { version = 3, address = "http://127.0.0.1:8000" };
            AirPlayVideoMedia old = AirPlayVideoMedia.Create("2", "a b.mp4", "/M/a%20b.mp4", "", v3, new List<string> { "a b.srt" });
            Assert.Equal("http://127.0.0.1:8000/M/a%20b.mp4", old.Path);
            Assert.Equal("http://127.0.0.1:8000/metadata/M/a%20b.mp4", old.MetaDataAddress);
            Assert.Equal("http://127.0.0.1:8000/M/a%20b.srt", old.CurrentSubtitle);

            // Duration takes the value passed here.
            old.UpdateLocalStreamingDuration(12345);
            Assert.Equal(12345, old.Duration);
        }

        private static Source Source(VideoDefinitionType quality, int width, int height)
        {
            return new Source { url = "http://v/" + quality, quality = quality, width = width, height = height };
        }

        [Fact]
        public void FeaturedDefaultSourceIsTheLargestThatIsNot4K()
        {
            // The sources are sd (480 lines), 4k and fhd (1080 lines); the default is fhd, the
            // largest that isn't 4K, and render_type 0 maps to PANORAMIC.
            FeaturedVideoMedia video = JsonUtility.FromJson<FeaturedVideoMedia>(
                "{\"id\":\"7\",\"title\":\"Sea\",\"render_type\":0,\"sources\":["
                + "{\"url\":\"http://v/sd\",\"quality\":1,\"width\":854,\"height\":480},"
                + "{\"url\":\"http://v/4k\",\"quality\":4,\"width\":3840,\"height\":2160},"
                + "{\"url\":\"http://v/fhd\",\"quality\":3,\"width\":1920,\"height\":1080}]}");
            video.InitJsonConvertDefaultSource();
            Assert.Equal("http://v/fhd", video.Path);
            Assert.Equal("Sea", video.Name);
            Assert.Equal(VideoRenderType.PANORAMIC, video.RenderType);

            // Switching to 4K takes the 4k source; asking for HD, which no source offers, leaves
            // 4k in place.
            video.SetDefinition(VideoDefinitionType._4K);
            Assert.Equal("http://v/4k", video.Path);
            video.SetDefinition(VideoDefinitionType.HD);
            Assert.Equal("http://v/4k", video.Path);
        }

        [Fact]
        public void SetDefinitionWaitsForADefaultSource()
        {
            // With only a 4K source there is no default, and SetDefinition then changes nothing,
            // so the source and path stay null.
            FeaturedVideoMedia video = new FeaturedVideoMedia { sources = new List<Source> { Source(VideoDefinitionType._4K, 3840, 2160) } };
            video.InitJsonConvertDefaultSource();
            video.SetDefinition(VideoDefinitionType._4K);
            Assert.Null(video.CurrentSource);
            Assert.Null(video.Path);
        }

        [Fact]
        public void SourceTransformGivesTheQualityLabel()
        {
            Application.systemLanguage = SystemLanguage.English;
            Assert.Equal("FHD", Source(VideoDefinitionType.FHD, 0, 0).Transform());
            // 9 has no label of its own and falls back to "Definition".
            Assert.Equal("Definition", Source((VideoDefinitionType)9, 0, 0).Transform());
            Application.systemLanguage = SystemLanguage.Chinese;
            // In Chinese the SD label is the Chinese text; the language is then set back to
            // English because it is global state that other tests read.
            Assert.Equal("标清", Source(VideoDefinitionType.SD, 0, 0).Transform());
            Application.systemLanguage = SystemLanguage.English;
        }

        [Fact]
        public void SubtitleItemPrintsItsTimesAndLines()
        {
            // Times are in milliseconds: 61500 prints as 00:01:01.5000000 and 63000 as 00:01:03,
            // and the lines are joined with Environment.NewLine.
            SubtitleItem item = new SubtitleItem { StartTime = 61500, EndTime = 63000 };
            item.Lines.Add("Hello");
            item.Lines.Add("there");
            Assert.Equal("00:01:01.5000000 --> 00:01:03: Hello" + Environment.NewLine + "there", item.ToString());
        }

        [Fact]
        public void CopyStreamCopiesEveryByte()
        {
            byte[] data = new byte[3000];
            // Seed 1 makes the 3000 bytes the same on every run; the result is cast to
            // MemoryStream, so CopyStream must return one for this check.
            new System.Random(1).NextBytes(data);
            Stream copy = StreamHelpers.CopyStream(new MemoryStream(data));
            Assert.Equal(data, ((MemoryStream)copy).ToArray());
        }

        [Fact]
        public void TracksComeFromAJavaList()
        {
            java.util.ArrayList tracks = new java.util.ArrayList();
            tracks.add(new com.synovel.gallery_plugin.TrackInfo(0, "English, AAC"));
            tracks.add(new com.synovel.gallery_plugin.TrackInfo(2, "Chinese, AC3"));
            TrackItem[] items = TrackItem.CreateFromAndroidJavaObject(AndroidJavaObject.Wrap(tracks));
            Assert.Equal(2, items.Length);
            // Index 2 comes from the TrackInfo's first argument, not from its position 1 in the
            // list.
            Assert.Equal(2, items[1].Index);
            Assert.Equal("Chinese, AC3", items[1].InfoInline);
        }
    }
}
