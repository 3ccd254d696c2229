// Stands in for Java objects of the phone's gallery plugin: a video found on the device, and the
// media player's track info.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MediaFiles;

namespace com.synovel.gallery_plugin {
    /// <summary>A video file, read once when made.</summary>
    public class VideoMedia {
        private readonly string id, name, parentPath, thumbnailPath, hashValue;
        private readonly long duration, fileSize;

        public VideoMedia(string filePath) {
            FileInfo file = new FileInfo(filePath);
            string thumbnail = Path.ChangeExtension(file.FullName, ".jpg");
            id = Hash(file.FullName);
            name = file.Name;
            parentPath = file.DirectoryName.TrimEnd('/') + "/";
            thumbnailPath = File.Exists(thumbnail) ? thumbnail : "";
            fileSize = file.Length;
            hashValue = Hash(file.FullName + "|" + fileSize + "|" + file.LastWriteTimeUtc.Ticks);
            duration = (long)(Mp4Header.ReadDurationSeconds(file.FullName) * 1000);
        }

        public string getId() { return id; }
        public string getName() { return name; }
        public string getParentPath() { return parentPath; }
        public string getThumbnailPath() { return thumbnailPath; }
        public string getHashValue() { return hashValue; }

        /// <summary>Milliseconds; 0 when unknown.</summary>
        public long getDuration() { return duration; }
        public long getFileSize() { return fileSize; }

        private static string Hash(string text) {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }

    /// <summary>One track of the media player.</summary>
    public class TrackInfo {
        private readonly int index;
        private readonly string infoInline;

        public TrackInfo(int index, string infoInline) {
            this.index = index;
            this.infoInline = infoInline;
        }

        public int getIndex() { return index; }
        public string getInfoInline() { return infoInline; }
    }
}
