// Stands in for the media metadata reader of the phone and of the PC media server: an mp4's
// duration from its moov/mvhd box. Linked into Servers too, so internal and self-contained.
using System;
using System.IO;
using System.Text;

namespace MediaFiles {
    internal static class Mp4Header {
        private static readonly string[] VideoExtensions = { ".mp4", ".mkv", ".avi", ".mov", ".3gp", ".webm" };

        /// <summary>Whether the file is a video, by its extension.</summary>
        public static bool IsVideo(string path) {
            return Array.IndexOf(VideoExtensions, Path.GetExtension(path).ToLowerInvariant()) >= 0;
        }

        /// <summary>Seconds (mp4, mov, 3gp); 0 when not an mp4 or without an mvhd box.</summary>
        public static double ReadDurationSeconds(string path) {
            try {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
                    long end = reader.BaseStream.Length;
                    if (!FindBox(reader, "moov", ref end) || !FindBox(reader, "mvhd", ref end)) {
                        return 0;
                    }
                    bool wide = reader.ReadByte() == 1;
                    reader.BaseStream.Seek(wide ? 19 : 11, SeekOrigin.Current);
                    ulong timescale = Read(reader, 4);
                    ulong duration = Read(reader, wide ? 8 : 4);
                    return timescale == 0 ? 0 : (double)duration / timescale;
                }
            } catch (IOException) {
                return 0;
            } catch (UnauthorizedAccessException) {
                return 0;
            }
        }

        /// <summary>Moves into the first box of that type before end; end becomes that box's end.</summary>
        private static bool FindBox(BinaryReader reader, string type, ref long end) {
            Stream stream = reader.BaseStream;
            while (stream.Position + 8 <= end) {
                long start = stream.Position;
                long size = (long)Read(reader, 4);
                string name = Encoding.ASCII.GetString(reader.ReadBytes(4));
                size = size == 1 ? (long)Read(reader, 8) : size == 0 ? end - start : size;
                if (size < stream.Position - start || start + size > end) {
                    return false;
                }
                if (name == type) {
                    end = start + size;
                    return true;
                }
                stream.Position = start + size;
            }
            return false;
        }

        private static ulong Read(BinaryReader reader, int length) {
            ulong value = 0;
            foreach (byte b in reader.ReadBytes(length)) {
                value = (value << 8) | b;
            }
            return value;
        }
    }
}
