/*
 * Collects tracks by walking a directory tree down to a given depth.
 */
using System.Collections.Generic;
using System.IO;

namespace Data.Track
{
  public   class TrackLoader
    {
        /// <summary>
        /// A depth of 0 loads only dir itself, and each level below uses up one unit of depth; a
        /// missing directory or a negative depth gives an empty list.
        /// </summary>
        public static List<Track> LoadDirectoryTrack(string dir, int DirDepth, bool chekcing)
        {
            List<Track> t = new List<Track>();

            if (DirDepth < 0) return t;
            if (Directory.Exists(dir) == false) return t;

            // Only non-null results from Track.Load are kept.
            Track loaded = Track.Load(dir, true, chekcing);
            if (loaded != null) t.Add(loaded);

            string[] dirs = Directory.GetDirectories(dir);

            for (int i = 0; i < dirs.Length; i++)
                t.AddRange(LoadDirectoryTrack(dirs[i], DirDepth - 1, chekcing));

            return t;

        }
    }
}
