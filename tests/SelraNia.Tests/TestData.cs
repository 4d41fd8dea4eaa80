using System;
using System.IO;
using System.Reflection;
using Xunit;

// Several tests move the program's one static data folder: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelraNia.Tests
{
    /// <summary>Points the program's data folder (Data.Utils.GetDataPath) at one temporary folder for the test run.</summary>
    public static class TestData
    {
        static readonly object sync = new object();
        static string root;

        public static string Root
        {
            get
            {
                lock (sync)
                {
                    if (root == null)
                    {
                        root = Path.Combine(Path.GetTempPath(), "selrania-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
                        Directory.CreateDirectory(root);
                    }
                    // Set at each use: other tests point the data folder elsewhere for a while.
                    typeof(global::Data.Utils).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, root);
                    return root;
                }
            }
        }

        /// <summary>A new empty folder under the data folder.</summary>
        public static DirectoryInfo NewDir(string name)
        {
            return Directory.CreateDirectory(Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8)));
        }
    }
}
