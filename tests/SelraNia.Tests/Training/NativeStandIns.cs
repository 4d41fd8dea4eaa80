using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SelraNia.Tests.Training
{
    /// <summary>
    /// xunit runs the tests from shadow copies of the assemblies, where Mono does not find the
    /// native stand-ins that the build puts beside them; loading one here from the output folder
    /// lets Mono's own look-up by name find it. Mono looks a DllImport up when it compiles the
    /// calling method, so this must run earlier (a static constructor of the test class).
    /// </summary>
    static class NativeStandIns
    {
        [DllImport("libdl.so.2")]
        static extern IntPtr dlopen(string file, int mode);

        public static void Load(string name)
        {
            string dir = Path.GetDirectoryName(new Uri(typeof(NativeStandIns).Assembly.CodeBase).LocalPath);
            dlopen(Path.Combine(dir, name), 2 | 0x100); // RTLD_NOW | RTLD_GLOBAL
        }
    }
}
