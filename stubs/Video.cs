// Stand-in for UnityEngine.Video: a player that reads a video's width and height from its file
// (MetadataExtractor for mp4, 3gp and avi; the sequence header for mpeg) and raises
// prepareCompleted once each time a url is set. Nothing is decoded or drawn.
using System;
using System.IO;
using MetadataExtractor;
using MetadataExtractor.Formats.Avi;
using MetadataExtractor.Formats.QuickTime;

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted;

        string source;
        public uint width, height;
        bool preparing, prepared, failed, playing;

        // A url that is set has to be prepared again.
        public string url
        {
            get => source;
            set
            {
                source = value;
                prepared = failed = false;
            }
        }

        public bool isPlaying => enabled && playing && prepared;

        public void Prepare() => preparing |= !prepared;

        // Plays once prepared.
        public void Play()
        {
            playing = true;
            Prepare();
        }

        // Each frame: an enabled player with a url that it has not prepared starts preparing, and
        // completes on a later frame.
        internal void Step()
        {
            if (!enabled || url == null || prepared || failed) return;
            if (!preparing)
            {
                preparing = true;
                return;
            }
            preparing = false;
            try
            {
                (width, height) = ReadSize(url);
            }
            catch (Exception e)
            {
                failed = true;
                Debug.LogError("VideoPlayer cannot read " + url + ": " + e.Message);
                return;
            }
            prepared = true;
            PlayerLoop.Run(() => prepareCompleted?.Invoke(this));
        }

        static (uint, uint) ReadSize(string path)
        {
            if (path.EndsWith(".mpeg"))
            {
                // The sequence header: 00 00 01 B3, then 12 bits of width and 12 of height.
                var data = File.ReadAllBytes(path);
                for (var i = 0; i + 6 < data.Length; i++)
                    if (data[i] == 0 && data[i + 1] == 0 && data[i + 2] == 1 && data[i + 3] == 0xB3)
                        return ((uint)(data[i + 4] << 4 | data[i + 5] >> 4), (uint)((data[i + 5] & 15) << 8 | data[i + 6]));
                throw new InvalidDataException("no sequence header");
            }
            foreach (var directory in ImageMetadataReader.ReadMetadata(path))
            {
                if (directory is QuickTimeTrackHeaderDirectory && directory.GetInt32(QuickTimeTrackHeaderDirectory.TagWidth) > 0)
                    return ((uint)directory.GetInt32(QuickTimeTrackHeaderDirectory.TagWidth), (uint)directory.GetInt32(QuickTimeTrackHeaderDirectory.TagHeight));
                if (directory is AviDirectory)
                    return ((uint)directory.GetInt32(AviDirectory.TagWidth), (uint)directory.GetInt32(AviDirectory.TagHeight));
            }
            throw new InvalidDataException("no video track");
        }
    }
}
