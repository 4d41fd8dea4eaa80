using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SelraNia.Tests.Import
{
    /// <summary>
    /// xunit runs shadow copies of the assemblies, so Mono does not look for the native
    /// stand-ins (lib*.so) beside them. Loading each one from the test output folder first lets
    /// the DllImport find it by its soname.
    /// </summary>
    internal static class NativeStandIns
    {
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        private const int RTLD_NOW = 2;
        private const int RTLD_GLOBAL = 0x100;

        public static void Load(string soName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, soName);
            if (File.Exists(path))
            {
                dlopen(path, RTLD_NOW | RTLD_GLOBAL);
            }
        }
    }
}
