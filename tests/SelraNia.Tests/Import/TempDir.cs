/*
 * Gives each test its own empty folder with a unique name under the system temp folder, Write
 * helpers that return the full path of the written file, and recursive removal on Dispose.
 */
using System;
using System.IO;

namespace SelraNia.Tests.Import
{
    /// <summary>
    /// A fresh folder under the system temp folder, removed again on Dispose.
    /// </summary>
    internal sealed class TempDir : IDisposable
    {
        /// <summary>
        /// This field hides System.IO.Path inside the class, hence the full names below.
        /// </summary>
        public readonly string Path;

        public TempDir()
        {
            // A Guid in N format is 32 hex digits without hyphens, so tests running at the same
            // time do not share a folder.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "selrania-import-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Write(string name, string content)
        {
            string file = System.IO.Path.Combine(Path, name);
            File.WriteAllText(file, content);
            return file;
        }

        public string Write(string name, byte[] content)
        {
            string file = System.IO.Path.Combine(Path, name);
            File.WriteAllBytes(file, content);
            return file;
        }

        public void Dispose()
        {
            // An IOException, such as one from a file still open, is swallowed so cleanup cannot
            // fail a test; other exceptions still propagate.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
