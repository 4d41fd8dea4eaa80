using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace SelraNia.GESetup
{
    public static class GESetup
    {
        // flags for update
        // because interop can fail with unmanaged code first time we load them
        // need to keep track between program executions so we can check for failures
        // and retry.
        static bool needUpdate = false;
        static string updateVersion = null;
        // the versions of certian entensions
        static readonly int[] MIN_GE_VERSION_CONST = { 7, 0 , 2, 8415 };
        static int[] MIN_GE_VERSION = null;
        static int[] CURRENT_GE_VERSION = null;

        // version
        static bool old_version = false;

        // what version GE started up in
        static int startUpVersion = 0;

        // 4.210 when we want it
        public static int StartUpVersion
        {
            get { return GESetup.startUpVersion; }
            set { GESetup.startUpVersion = value; }
        }

        // the minimum version
        public static string MinumumSupportedGoogleVersion
        {
            get
            {
                string result = "";
                foreach (int s in MIN_GE_VERSION)
                {
                    result += s.ToString() + ".";
                }
                if (!string.IsNullOrEmpty(result))
                {
                    result = result.Remove(result.Length - 1, 1);
                }
                return result;
            }
        }

        // what we installed
        // not guarenteed to be supported
        public static string CurrentSupportedGoogleVersion
        {
            get
            {
                string result = "";
                foreach (int s in CURRENT_GE_VERSION)
                {
                    result += s.ToString() + ".";
                }
                if (!string.IsNullOrEmpty(result))
                {
                    result = result.Remove(result.Length - 1, 1);
                }
                return result;
            }
        }

        // a simple flag
        public static bool OldGoogleEathVersion
        {
            get { return GESetup.old_version; }
        }

        // just returns an update flag
        // optional: users want to support new GE without upgrading VTW
        public static bool Updated
        {
            get { return !needUpdate; }
        }

        public static string UpdateVersion
        {
            get { return GESetup.updateVersion; }
        }

        // load the interop
        public static void LoadInterOP()
        {
            // GE_InstallAbort works as a crash guard across runs: it is set and saved before any
            // work and cleared only at the end, so if a previous start died partway through, every
            // later call returns here until the setting is cleared some other way.
            if (Settings.Default.GE_InstallAbort)
            {
                return;
            }
            // Saving before the drive scan and interop build is what makes the guard work; holding
            // the flag only in memory would be lost with the crash it is meant to detect.
            Settings.Default.GE_InstallAbort = true;
            Settings.Default.Save();
            
            // check our stored setting against code
            try
            {
                // The configured minimum is accepted only when it has exactly as many parts as
                // MIN_GE_VERSION_CONST and every part parses; otherwise the built-in 7.0.2.8415 is
                // used.
                string[] strSplit = Settings.Default.GE_MinimumVersion.Split(new char[] { '.' });
                MIN_GE_VERSION = new int[strSplit.Length];
                if (strSplit.Length == MIN_GE_VERSION_CONST.Length)
                {
                    for (int i = 0; i < strSplit.Length; i++)
                    {
                        int parse = 0;
                        if(!int.TryParse(strSplit[i],out parse))
                        {
                            // if we can;t conver our version this is a managment screw up, so need to
                            // however, this might fix a load issue
                            MIN_GE_VERSION = new int[MIN_GE_VERSION_CONST.Length];
                            MIN_GE_VERSION_CONST.CopyTo(MIN_GE_VERSION, 0);
                            break;
                        }
                        MIN_GE_VERSION[i] = parse;
                    }
                }
                else
                {
                    // if we can;t conver our version this is a managment screw up, so need to
                    // however, this might fix a load issue
                    MIN_GE_VERSION = new int[MIN_GE_VERSION_CONST.Length];
                    MIN_GE_VERSION_CONST.CopyTo(MIN_GE_VERSION, 0);
                }
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
                // if we can;t conver our version this is a managment screw up, so need to
                // however, this might fix a load issue
                MIN_GE_VERSION = new int[MIN_GE_VERSION_CONST.Length];
                MIN_GE_VERSION_CONST.CopyTo(MIN_GE_VERSION, 0);
            }

            // for all GE version fails, I've alway specified 4210
            if (GESetup.startUpVersion != 4210)
            {
                Settings.Default.GE_ManualSetUp = true;
                Settings.Default.Save();
            }

            // collection of all drives on the system
            Dictionary<DirectoryInfo, string> versions = new Dictionary<DirectoryInfo, string>();
            DriveInfo[] drives = DriveInfo.GetDrives();

            // for each drive check if we want to check it
            foreach (DriveInfo di in drives)
            {
                // want to check all fixed drives (hard disks) that are ready
                if (di.DriveType == DriveType.Fixed && di.IsReady)
                {
                    // check for program files
                    DirectoryInfo dir = new DirectoryInfo(Path.Combine(di.RootDirectory.FullName, "Program Files"));
                    
                    // 64 or 32 bit OS
                    bool x86 = false;
                    bool found = false;
                    // Probes "Program Files" first and then "Program Files (x86)", each at most
                    // once; x86 marks the second pass so the loop always ends. found is set only
                    // when Google\Google Earth\plugin\ie exists.
                    while (true)
                    {
                        // Breaking here also skips the x86 folder, so a drive without a "Program
                        // Files" folder is never searched further.
                        if (!dir.Exists) break;

                        // check if google earth is installed
                        dir = new DirectoryInfo(dir.FullName + "\\Google");
                        if (!dir.Exists)
                        {
                            if (x86) break;
                            dir = new DirectoryInfo(Path.Combine(di.RootDirectory.FullName, "Program Files (x86)"));
                            x86 = true;
                            continue;
                        }

                        // check for GE plugin
                        dir = new DirectoryInfo(dir.FullName + "\\Google Earth\\plugin\\ie");
                        if (dir.Exists)
                        {
                            found = true;
                            break;
                        }

                        if (x86) break;
                        dir = new DirectoryInfo(Path.Combine(di.RootDirectory.FullName, "Program Files (x86)"));
                        x86 = true;
                    }

                    if (!found) continue;

                    // found google earth at this level
                    // get all the versions on this drive (really should only be 1 though)
                    DirectoryInfo[] verFolders = dir.GetDirectories();

                    int[] high = null;
                    foreach (DirectoryInfo ver in verFolders)
                    {
                        string[] splitVer = ver.Name.Split(new char[] { '.' });
                        int[] intVer = new int[splitVer.Length];
                        for (int i = 0; i < splitVer.Length; ++i)
                        {
                            int result = 0;
                            if (!int.TryParse(splitVer[i], out result))
                            {
                                intVer = null;
                                break;
                            }
                            intVer[i] = result;
                        }

                        if (intVer != null)
                        {
                            // verFolders is never null at this point, so high is always set
                            // through the branches below.
                            if (verFolders == null) high = intVer;
                            else
                            {
                                if (high != null)
                                {
                                    // Only the shared prefix is compared, so when one version is a
                                    // prefix of another, such as 7.0 and 7.0.1, the folder seen
                                    // first is kept.
                                    for (int i = 0; i < intVer.Length && i < high.Length; ++i)
                                    {
                                        if (intVer[i] > high[i])
                                        {
                                            high = intVer;
                                            break;
                                        }
                                        if (intVer[i] < high[i])
                                        {
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    high = intVer;
                                }
                            }
                        }
                    }

                    if (high != null)
                    {
                        string strVer = high[0].ToString();
                        for (int i = 1; i < high.Length; ++i)
                        {
                            strVer += '.' + high[i].ToString();
                        }
                        // This is overwritten for every drive that holds a plugin, so it ends up
                        // as the version from the last drive scanned, not necessarily the drive
                        // chosen below.
                        GESetup.updateVersion = strVer;
                        
                        // get the version folder
                        dir = new DirectoryInfo(dir.FullName + "\\" + strVer);
                        // Each drive adds a new DirectoryInfo instance, so the keys never clash.
                        versions.Add(dir, strVer);
                    }
                }
            }

            if (versions.Count > 0)
            {
                // prefer system drive, otherwise any drive will do
                DirectoryInfo dir = null;
                DirectoryInfo[] folders = new DirectoryInfo[versions.Count];
                versions.Keys.CopyTo(folders, 0);
                // When several drives have the plugin, the one on the same root as the system
                // directory is preferred, compared without regard to case; otherwise the first key
                // is used.
                if (versions.Count > 1)
                {
                    foreach (DirectoryInfo i in folders)
                    {
                        if (i.Root.FullName.ToLower().CompareTo(new DirectoryInfo(Environment.SystemDirectory).Root.FullName.ToLower()) == 0)
                        {
                            dir = i;
                            break;
                        }
                    }
                    if (dir == null) dir = folders[0];
                }
                else
                {
                    dir = folders[0];
                }
                
                string strDirVer = versions[dir];

                // update our version info
                string[] splitVerDir = strDirVer.Split(new char[] { '.' });
                int[] intVerDir = new int[splitVerDir.Length];
                for (int i = 0; i < splitVerDir.Length; ++i)
                {
                    int result = 0;
                    if (!int.TryParse(splitVerDir[i], out result))
                    {
                        intVerDir = null;
                        break;
                    }
                    intVerDir[i] = result;
                }
                GESetup.CURRENT_GE_VERSION = intVerDir;
                // compare with our minimum
                for (int i = 0; i < intVerDir.Length && i < GESetup.MIN_GE_VERSION.Length; ++i)
                {
                    if (intVerDir[i] < GESetup.MIN_GE_VERSION[i])
                    {
                        old_version = true;
                        break;
                    }
                    else if (intVerDir[i] > GESetup.MIN_GE_VERSION[i])
                    {
                        old_version = false;
                        break;
                    }
                }

                // check if we need to set up interop
                // latter condition only true if people hate us
                if (Settings.Default.GE_InterOP_version.CompareTo(versions[dir]) != 0 ||
                    Settings.Default.GE_ManualSetUp)
                {
                    try
                    {
                        Process p = new Process();
                        // interop is strong named so need to put an assembly in the system (Windows/Assembly) registry
                        p.StartInfo.UseShellExecute = true;
                        p.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "GEApi\\EvriNiaGEUpdate.exe";
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        p.StartInfo.CreateNoWindow = true;
                        // The runas verb asks for elevation. It is added from major OS version 6
                        // (Vista) on, and it needs UseShellExecute to be true, which is set
                        // above.
                        if (Environment.OSVersion.Version.Major >= 6)
                        {
                            p.StartInfo.Verb = @"runas";
                        }
                        // Example arguments: /out:"<base>interop.geplugin.dll" /machine:X86
                        // /silent /namespace:GEPlugin "<plugin dir>\plugin_ax.dll" /unsafe
                        p.StartInfo.Arguments = string.Format(" /out:\"{0}\" /machine:X86 /silent /namespace:GEPlugin \"{1}\" {2}",
                                @AppDomain.CurrentDomain.BaseDirectory +@"interop.geplugin.dll",
                                dir.FullName + @"\plugin_ax.dll", "/unsafe");
                        p.Start();
                        // The wait is capped at 5 seconds and the exit code is not checked; the
                        // stored version is recorded even if the helper is still running or
                        // failed, so it will not be retried on the next start unless a manual
                        // setup is set.
                        p.WaitForExit(5000);
                        GESetup.needUpdate = false;
                        Settings.Default.GE_ManualSetUp = false;
                        Settings.Default.GE_InterOP_version = versions[dir];
                        Settings.Default.Save();
                    }
                    catch (Exception ex) 
                    {
                        // needUpdate is set only when starting the helper throws, such as when
                        // elevation is refused; Updated then reports false.
                        GESetup.needUpdate = true;
                        Program.ProgramError(ex);
                    }
                }
            }
            // This point is reached only when no exception escapes above; it re-enables loading on
            // the next start.
            Settings.Default.GE_InstallAbort = false;
            Settings.Default.Save();
        }
    }
}
