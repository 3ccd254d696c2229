/*
 * Holds one subtitle cue: start and end times in milliseconds plus its text lines. Also provides a
 * helper that copies a stream into a new MemoryStream in 1024-byte chunks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SubtitlesParser.Classes
{
    internal static class StreamHelpers
    {
        /// <summary>
        /// The copy loop ends when Read returns 0. The returned stream's Position is left at its
        /// end, so callers must seek back to 0 before reading.
        /// </summary>
        public static Stream CopyStream(Stream inputStream)
        {
            var outputStream = new MemoryStream();

            int readBytes;

            do
            {
                var buffer = new byte[1024];
                readBytes = inputStream.Read(buffer, 0, 1024);

                outputStream.Write(buffer, 0, readBytes);

            } while (inputStream.CanRead && readBytes > 0);

            return outputStream;
        }
    }

    public class SubtitleItem
    {
        public SubtitleItem()
        {
            this.Lines = new List<string>();
        }

        public int StartTime { get; set; }
        public int EndTime { get; set; }

        public List<string> Lines { get; set; }

        public override string ToString()
        {
            // Times are treated as milliseconds: a StartTime of 83500 prints as 00:01:23.5000000.
            var startTimeSpan = new TimeSpan(0, 0, 0, 0,   this.StartTime);
            var endTimeSpan   = new TimeSpan(0, 0, 0, 0,   this.EndTime);

            return string.Format("{0} --> {1}: {2}", startTimeSpan.ToString(), endTimeSpan.ToString(), string.Join(Environment.NewLine, this.Lines.ToArray()));
        }
    }
}
