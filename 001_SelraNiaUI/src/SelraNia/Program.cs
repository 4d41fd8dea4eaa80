/*
 * Starts the desktop application in one of two modes and holds the shared managers that other
 * parts reach through static properties. Main prepares the data folder and the error log, then
 * runs StartSynchronizate when the first argument is "/sync" in any letter case, and StartNormal
 * otherwise. Both modes stop if another process from the same executable is already running. Both
 * then upgrade settings, build the PC identity, and load users, records, sync state, tracks and
 * pending transfers into the static fields before running a message loop on an ApplicationContext.
 * Normal mode also sets up devices, migrates old workout files and shows frmMain, while sync mode
 * runs a hidden frmSyncMode. Every module's error event ends in ProgramError, which writes each
 * distinct error to errors.xml once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Globalization;
using Device;
using System.Diagnostics;
using NetSync;
using NetSync.Operations;
using Data.Error;
using GoogleEarth;
using Device.Cyclus2;
using Device.ErgoLine;


namespace SelraNia
{
    /// <summary>
    /// statická třída
    /// </summary>
    static class Program
    {
        private static string evriNiaUrl = "http://my.portal.example";
        private static string bellelioSystemUrl = "http://portal.example";
        private static string bellelioSupportUrl = "http://support.portal.example";
        /// <summary>
        /// Shared state that StartNormal or StartSynchronizate fills in. Each field stays null
        /// until that point, so a property below returns null if it is read earlier. Sync mode
        /// never sets keysConroller, devices, paSync or sectionProfiles.
        /// </summary>
        static Data.User.UsersManager users = null;
        static Data.User.UsersManager usersHidden = null;
        static NetSynchronization netSync = null;
        static Form mainForm = null;
        static UI.CountryList.CountryManager lstCountry = null;
        static ApplicationContext context = null;
        private static Data.Track.TracksManager localTracks = null;
        private static Data.Track.TrackNetManager netTracks = null;
        private static NetTransfareManager transfares = null;
        private static DeviceManagersList devices = null;
        private static Data.Record.TrainingRecordManager recordManager = null;
        static ProgramErrorManager errorManager = null;
        private static Training.Section.SectionsProfileList sectionProfiles = null;
        private static PASync.PowerAgentSynchronization paSync = null;
        private static UI.KeysController keysConroller = null;
        /// <summary>
        /// Lengths of the stack texts ProgramError has already handled during this run. A later
        /// error whose combined stack text has the same length is dropped without logging or a
        /// message.
        /// </summary>
        static List<int> errorFilter = new List<int>();
        private static bool frstUIStart = false;
        /// <summary>
        /// Stored versions from 1 to 639 count as old. Their users and tracks load with the second
        /// argument false and are then saved back. A stored version of 0, or of 640 and above,
        /// loads with that argument true.
        /// </summary>
        private const int VERSION_NO_CHECK_BORDER = 640;

        /// <summary>
        /// Stays null until the end of StartNormal and is never set in sync mode.
        /// </summary>
        public static UI.KeysController KeysController
        {
            get
            {
                return keysConroller;
            }
        }

        /// <summary>
        /// StartNormal sets this to true only on the start at which ShellCount first reaches 1.
        /// Other code may reset it through the setter.
        /// </summary>
        public static bool UserUIFirstStart
        {
            get { return Program.frstUIStart; }
            set { Program.frstUIStart = value; }
        }

        public static Training.Section.SectionsProfileList SectionsProfiles
        {
            get { return Program.sectionProfiles; }
            set { Program.sectionProfiles = value; }
        }

        public static string EvriNiaURL
        {
            get { return evriNiaUrl; }
        }

        public static string BellelioSystemURL
        {
            get { return bellelioSystemUrl; }
        }

        public static string BellelioSystemSupportURL
        {
            get
            {
                return bellelioSupportUrl;
            }
        }

        public static ProgramErrorManager ErrorManager
        {
            get { return errorManager; }
        }

        /// <summary>
        /// Returns the distribution that belongs to the licence number.
        /// </summary>
        public static ProgramDistribution GetDistributionFromLicence(String lNumber)
        {
            if (string.IsNullOrEmpty(lNumber))
                return ProgramDistribution.Lite;

            // Only 19-character numbers can earn a paid distribution. For example, a 19-character
            // number starting with 2110 gives PROFI, and one starting with 2001, 2010 or 2101
            // gives HOME. Any other prefix, any other length, or null or empty input falls through
            // to Lite.
            if (lNumber.StartsWith("2010") && lNumber.Length == 19)
                return ProgramDistribution.HOME;

            if (lNumber.StartsWith("2001") && lNumber.Length == 19)
                return ProgramDistribution.HOME;

            if (lNumber.StartsWith("2101") && lNumber.Length == 19)
                return ProgramDistribution.HOME;

            if (lNumber.StartsWith("2110") && lNumber.Length == 19)
                return ProgramDistribution.PROFI;

            return ProgramDistribution.Lite;
        }

        /// <summary>
        /// instalovaná verze
        /// </summary>
        public static ProgramDistribution Distribution
        {
            // Recomputed on every read, so a change to SerialNumber takes effect at once without a
            // restart.
            get { return GetDistributionFromLicence(ProgramSettings.Default.SerialNumber); }
        }

        public static Data.Record.TrainingRecordManager RecordsManager
        {
            get { return Program.recordManager; }
        }

        public static Data.Track.TrackNetManager InternetTracks
        {
            get { return Program.netTracks; }
        }

        public static DeviceManagersList Devices
        {
            get { return Program.devices; }
        }

        public static Data.ProgramDataUnits Units
        {
            // The setting is stored as an integer and cast straight to the enum. No range check is
            // made here.
            get { return (Data.ProgramDataUnits)ProgramSettings.Default.Units; }
        }

        public static NetTransfareManager NetTransfares
        {
            get { return transfares; }
        }

        /// <summary>
        /// Returns whatever start-up stored. That is null when GetPCIdentificator returned null,
        /// because CurrentID is assigned even in that case.
        /// </summary>
        public static Data.PCIdentificator ID
        {
            get { return Data.PCIdentificator.CurrentID; }
        }

        public static Form MainForm
        {
            get { return Program.mainForm; }
        }

        public static NetSynchronization NetControl
        {
            get { return netSync; }
        }

        public static bool FirstRun
        {
            // Both start modes increment ShellCount before any UI exists, so this is true
            // throughout the very first session, whether it was a normal start or a sync start.
            get { return ProgramSettings.Default.ShellCount == 1; }
        }

        public static TimeSpan RunningTime
        {
            get { return DateTime.Now.Subtract(Program.startTime); }
        }

        public static DateTime StartTime
        {
            get { return Program.startTime; }
        }

        public static Data.User.UsersManager Users
        {
            get { return Program.users; }
        }

        public static Data.User.UsersManager UsersHidden
        {
            get { return Program.usersHidden; }
        }

        public static UI.CountryList.CountryManager Countries
        {
            get
            {
                return Program.lstCountry;
            }
        }

        /// <summary>
        /// Set when the class's static fields are initialised, which happens before Main reads any
        /// of them, so RunningTime counts from about program start.
        /// </summary>
        private static DateTime startTime = DateTime.Now;


        /// <summary>
        /// Replaces the running main window without ending the message loop. It relies on context
        /// and a frmMain already being in place, so it works only after StartNormal has reached
        /// Application.Run. Calling it in sync mode, where context.MainForm is a frmSyncMode, fails
        /// the cast.
        /// </summary>
        internal static void RestartMainForm()
        {
            UI.frmMain frm = new UI.frmMain();
            UI.frmMain oldFrm = (UI.frmMain)context.MainForm;
            // The new form must become context.MainForm before the old one is disposed.
            // ApplicationContext ends its message loop when its current main form is destroyed,
            // and reassigning MainForm moves that watch to the new form.
            context.MainForm = frm;

            frm.Show();
            mainForm = frm;
            // Modules that keep their own reference to the main window are pointed at the new form
            // before the old one goes away.
            Video.Program.MainForm = mainForm;
            NetSync.Program.MainForm = mainForm;
            Device.Program.MainForm = mainForm;

            oldFrm.Dispose();
        }



        // hlavní bod programu
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Relative paths used anywhere afterwards resolve against the executable's folder, not
            // the folder the program was launched from.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            DirectoryInfo dataDir = new DirectoryInfo(Data.Utils.GetDataPath());
            if (!dataDir.Exists)
            {
                try
                {
                    // Without the data folder nothing can be stored. A failure here ends the
                    // program before any state exists, and errorManager is not yet created, so
                    // only a message box reports it.
                    dataDir.Create();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Program document's directory is not possible to create. Program cannot continue." + ex.Message, "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            FileInfo fiErr = new FileInfo(Data.Utils.GetDataPath() + "errors.xml");
            if (fiErr.Exists)
            {
                try
                {
                    // Reuses the error log from earlier runs, so ContainsError can recognise
                    // errors already recorded.
                    errorManager = ProgramErrorManager.LoadProgramErrorManagerFromFile(fiErr.FullName);
                }
                catch (Exception ex)
                {
                    // errorManager must be assigned before ProgramError is called, because
                    // ProgramError adds to errorManager and saves it. The broken file is then
                    // overwritten by that save.
                    errorManager = new ProgramErrorManager();
                    ProgramError(new ApplicationException("File of error manager is broken and was renew", ex));
                }
            }
            if (errorManager == null)
                errorManager = new ProgramErrorManager();

            // Only the first argument is checked, and any letter case matches. Every other
            // argument is ignored.
            if ((args.Length > 0) && args[0].ToLower().CompareTo("/sync") == 0)
            {
                StartSynchronizate();
            }
            else
            {
                StartNormal();
            }

        }

        /// <summary>
        /// These handlers tag errors raised by each module with a module name, then pass them to
        /// the common ProgramError.
        /// </summary>
        private static void Program_onPASyncError(string usrMsg, Exception origException)
        {
            ProgramError(usrMsg, origException, "PA SYNC MODULE");
        }

        private static void Program_onDeviceSyncError(string usrMsg, Exception origException)
        {
            ProgramError(usrMsg, origException, "DEVICE");
        }

        private static void NetVoice_OnError(string usrMsg, Exception origException)
        {
            ProgramError(usrMsg, origException, "VOICEMODULE");
        }

        private static void Program_onNetSyncError(string usrMsg, Exception origException)
        {
            ProgramError(usrMsg, origException, "SYNC MODULE");
        }

        private static void Program_OnVideoError(string usrMsg, Exception origException)
        {
            ProgramError(usrMsg, origException, "VIDEO MODULE");
        }

        public static Data.Track.TracksManager LocalTracks
        {
            get { return Program.localTracks; }
        }


        /// <summary>
        /// A user removed on the server is added to the in-memory hidden list. This handler does
        /// not remove it from users.
        /// </summary>
        static void netSync_UserDeletedFromNet(Data.User.User u)
        {
            usersHidden.Add(u);
        }

        static void ProgramData_onProgramError(string usrMsg, Exception origException)
        {
            ProgramError(usrMsg, origException, "DATA MODULE");
        }

        /// <summary>
        /// Takes an object so it fits a thread-start parameter. Anything that is not a string is
        /// ignored silently.
        /// </summary>
        private static void DisplayDebugException(object startPar)
        {
            string msg = startPar as string;
            if (msg == null)
                return;

            MessageBox.Show(msg, "DEBUG Exception Display", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Central error sink: it builds a stack text, drops repeats, records the error and
        /// optionally tells the user. The stack is the current call path plus, when an exception is
        /// given, that exception's own stack after a separator line.
        /// </summary>
        internal static void ProgramError(string usrMsg, Exception origException, string moduleName)
        {
            string stack = null;

            stack = Environment.StackTrace;
            if (origException != null)
                stack += Environment.NewLine + "original exception stack:" + Environment.NewLine + origException.StackTrace;

            // Deduplication is by stack text length only. For example, a second error whose
            // combined text is also 1532 characters long returns here, even if it was raised from
            // elsewhere.
            if (errorFilter.Contains(stack.Length))
                return;
            errorFilter.Add(stack.Length);

            int VNumber = 0;
            // Reading the settings can itself fail, for instance during start-up. In that case the
            // error is still logged, with the number 0.
            try
            {
                VNumber = ProgramSettings.Default.ShellCount;
            }
            catch { }

            ProgramError error = new ProgramError(usrMsg, origException, moduleName, startTime, VNumber);
            error.StackTrace = stack;
            // An error already present in the persisted log is neither added nor saved again. Each
            // new one rewrites errors.xml at once, so it survives a crash.
            if (!errorManager.ContainsError(error))
            {
                errorManager.Errors.Add(error);
                errorManager.Save();
            }

            // Only errors carrying a user text raise a message box. ProgramError(Exception)
            // therefore logs silently.
            if (!string.IsNullOrEmpty(usrMsg))
                MessageBox.Show(usrMsg, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


        internal static void ProgramError(string usrMsg, Exception origException)
        {
            ProgramError(usrMsg, origException, null);
        }

        public static void ProgramError(string usrMsg)
        {
            ProgramError(usrMsg, null);
        }



        /// <summary>
        /// Logs an exception without a user message and without a module name, so no message box
        /// appears.
        /// </summary>
        public static void ProgramError(Exception origException)
        {
            ProgramError(null, origException);
        }

        /// <summary>
        /// Builds the full application in a fixed order. Settings come first, then identity, users,
        /// records, sync state, tracks, transfers and devices, then the main form, and finally the
        /// message loop. Several later steps read what earlier ones created, for example transfares
        /// needs users, netSync and recordManager.
        /// </summary>
        private static void StartNormal()
        {
            try
            {
                // The single-instance scan is skipped when the previous start was a sync start.
                // Otherwise a second copy of the executable already running ends this start
                // quietly.
                if (!ProgramSettings.Default.LastSyncStart)
                {
                    Process[] processList = Process.GetProcesses();

                    foreach (Process p in processList)
                    {
                        if (p.Id != Process.GetCurrentProcess().Id)
                        {
                            try
                            {
                                // Reading MainModule throws for processes this one may not
                                // inspect. Those processes are skipped.
                                if (p.MainModule == null)
                                    continue;
                            }
                            catch
                            {
                                continue;
                            }

                            // Both the full path and the module name are compared, ignoring case,
                            // so only the same executable file counts as another instance.
                            if (p.MainModule.FileName.ToLower().CompareTo(Process.GetCurrentProcess().MainModule.FileName.ToLower()) == 0
                                && p.MainModule.ModuleName.ToLower().CompareTo(Process.GetCurrentProcess().MainModule.ModuleName.ToLower()) == 0)
                                return;
                        }
                    }
                }
            }
            catch { }

            // The settings are checked (and a broken file recovered) before any part reads them.
            if (!SettingsBackUp.Init())
                return;
            ProgramSettings.KeepDefaults(GESetup.Settings.Default, UpdateSettings.Default, UI.TrainingUI.Profile.TrainingBody.SingleProfileTrainingSettings.Default,
                UI.TrainingUI.Profile.NetTraining.NetSettings.Default, UI.TrainingUI.Section.TrainingProgress.Settings.SectionTrainingSettings.Default,
                UI.AppWizzards.Settings.Default, NetVoiceClient.VoiceClientSettings.Default);

            // Error handlers are wired before the modules do any work, so their early errors reach
            // the log. Messages are in English until the saved language is applied after the
            // settings upgrade.
            NetSync.Program.ErrorManager = errorManager;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en");
            Data.Program.onProgramError += new Data.ErrorInput(ProgramData_onProgramError);
            Video.Program.OnVideoError += new Video.ErrorInput(Program_OnVideoError);
            NetSync.Program.onProgramError += new NetSync.ErrorInput(Program_onNetSyncError);
            Device.Program.onProgramError += new Device.ErrorInput(Program_onDeviceSyncError);
            NetVoiceClient.Program.onProgramError += NetVoice_OnError;

            // CorrectLastExit is set to false during start-up and back to true only after the
            // message loop returns. If it is still false here, the last session ended without that
            // step: this is logged and the GE manual setup flag is set.
            if (!ProgramSettings.Default.CorrectLastExit)
            {
                Program.ProgramError(new ApplicationException(Resource.NotCorrectLastExit));
                global::SelraNia.GESetup.Settings.Default.GE_ManualSetUp = true;
                global::SelraNia.GESetup.Settings.Default.Save();
            }

            // The version read here is the one stored by the previous run. StartUpVersion and
            // nactVersion keep it before the block below overwrites it with 4210.
            GESetup.GESetup.StartUpVersion = ProgramSettings.Default.LastVersion;

            int nactVersion = ProgramSettings.Default.LastVersion;
            // A failed Upgrade is ignored, and the version is stamped as 4210 regardless, so the
            // upgrade is tried only once per change of stored version.
            if (ProgramSettings.Default.LastVersion != 4210)
            {
                try
                {
                    ProgramSettings.Default.Upgrade();
                }
                catch
                {
                }
                ProgramSettings.Default.LastVersion = 4210;
                ProgramSettings.Default.Save();
            }

            // The backup is taken after the upgrade, so it holds the settings in their current
            // form.
            SettingsBackUp.BackUp();

            NetVoiceClient.VoiceClient.SoundOnCompilation = false;

            Thread.CurrentThread.CurrentUICulture = ProgramSettings.Default.LangCode;
            NetSync.Program.ProgramCulture = ProgramSettings.Default.LangCode;
            if (!String.IsNullOrEmpty(ProgramSettings.Default.SyncServiceURL))
                NetSync.Program.WEB_SERVICE_URL = ProgramSettings.Default.SyncServiceURL;
            if (!String.IsNullOrEmpty(ProgramSettings.Default.SyncApiURL))
                NetSync.Program.API_URL = ProgramSettings.Default.SyncApiURL;

            UI.frmRENVEVIAStartProgress.ShowStarting();
            // ShellCount counts every start, sync starts included. frstUIStart and FirstRun both
            // read it as 1 on the first one.
            ProgramSettings.Default.ShellCount++;
            Program.frstUIStart = ProgramSettings.Default.ShellCount == 1;
            // Both flags are reset and saved before the UI starts, so a crash from here on leaves
            // CorrectLastExit false for the next start to detect.
            ProgramSettings.Default.CorrectLastExit = false;
            ProgramSettings.Default.LastSyncStart = false;

            ProgramSettings.Default.DevRENVEVIAJouleEnabled = true;

            // Generated once and then kept in the settings. It combines the machine name, the
            // current time to the second, its milliseconds and the tick count, so two machines are
            // unlikely to produce the same value.
            if (String.IsNullOrEmpty(ProgramSettings.Default.GeneratedFingerPrint))
                ProgramSettings.Default.GeneratedFingerPrint = String.Format("{0}-{1:yyyyMMddHHmmss}-{2}-{3}", Environment.MachineName, DateTime.Now, DateTime.Now.Millisecond, Environment.TickCount);
            ProgramSettings.Default.Save();

            // An empty serial number is refilled from ExpiredLicence. That refilled number is what
            // the PC identity and Distribution then use.
            if (String.IsNullOrEmpty(ProgramSettings.Default.SerialNumber) && !String.IsNullOrEmpty(ProgramSettings.Default.ExpiredLicence))
                ProgramSettings.Default.SerialNumber = ProgramSettings.Default.ExpiredLicence;

            Data.PCIdentificator ID = Data.PCIdentificator.GetPCIdentificator(ProgramSettings.Default.SerialNumber, ProgramSettings.Default.SerialNumberMail, ProgramSettings.Default.GeneratedFingerPrint);

            // A null identity is logged silently and still stored, so later readers of Program.ID
            // must cope with null.
            if (ID == null)
                Program.ProgramError(new ApplicationException("PC ID is corrupted"));
            Data.PCIdentificator.CurrentID = ID;

            // The GE handler is attached only after LoadInterOP, so an error inside that call does
            // not pass through Program_onProgramError.
            GESetup.GESetup.LoadInterOP();
            GoogleEarth.Program.onProgramError += new GoogleEarth.ErrorInput(Program_onProgramError);

            // The splash progress values rise from 0.05 to 0.9 as each stage finishes.
            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.05f;


            users = new Data.User.UsersManager();
            usersHidden = new Data.User.UsersManager();

            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.08f;

            // A missing Users folder is created. If that fails, the user is told and start-up
            // stops before any manager is built.
            DirectoryInfo diUsr = new DirectoryInfo(Data.Utils.GetDataPath() + "Users");
            if (!diUsr.Exists)
                try
                {
                    diUsr.Create();
                }
                catch (Exception ex)
                {
                    Program.ProgramError(Resource.UsersDirCreateFail, new ApplicationException("cannot create user directory", ex));
                    return;
                }

            // For an old stored version, users load with the second argument false and each one is
            // saved again. Every other version loads with true.
            if (nactVersion > 0 && nactVersion < VERSION_NO_CHECK_BORDER)
            {
                users.LoadUsersFromDirectory(diUsr, false);

                foreach (Data.User.User u in users)
                    u.Save();
            }
            else
            {
                users.LoadUsersFromDirectory(diUsr, true);
            }

            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.1f;

            DirectoryInfo diUsrHidden = new DirectoryInfo(Data.Utils.GetDataPath() + "Users\\Hidden");
            if (!diUsrHidden.Exists)
                try
                {
                    diUsrHidden.Create();
                }
                catch (Exception ex)
                {
                    Program.ProgramError(Resource.UsersDirCreateFail, new ApplicationException("cannot create user directory", ex));
                    return;
                }

            usersHidden.LoadUsersFromDirectory(diUsrHidden, true);
            // Everyone loaded from Users\Hidden is flagged Hidden, because the loader itself is
            // given no hint.
            foreach (Data.User.User u in usersHidden)
                u.Hidden = true;

            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.12f;

            // init directories for records:
            DirectoryInfo diRoot = new DirectoryInfo(Data.Record.TrainingRecord.GetRecordFolder(Data.Record.TrainingRecord.TrainingRecordStoreType.Root));
            DirectoryInfo diSet = new DirectoryInfo(Data.Record.TrainingRecord.GetRecordFolder(Data.Record.TrainingRecord.TrainingRecordStoreType.OutBox));
            DirectoryInfo diTrash = new DirectoryInfo(Data.Record.TrainingRecord.GetRecordFolder(Data.Record.TrainingRecord.TrainingRecordStoreType.ErrorItems));
            DirectoryInfo diSync = new DirectoryInfo(Data.Record.TrainingRecord.GetRecordFolder(Data.Record.TrainingRecord.TrainingRecordStoreType.SentItems));

            try
            {
                if (!diRoot.Exists)
                    diRoot.Create();
                if (!diSet.Exists)
                    diSet.Create();
                if (!diTrash.Exists)
                    diTrash.Create();
                if (!diSync.Exists)
                    diSync.Create();
            }
            catch (Exception ex)
            {
                Program.ProgramError(Resource.RecordsDirCreateFail, new ApplicationException("cannot create records directory", ex));
                return;
            }

            // All four record folders must exist, but the manager itself works only on the OutBox
            // folder.
            Program.recordManager = new Data.Record.TrainingRecordManager(diSet);

            // PowerAgent exchange: only on the folder the setting names.
            PASync.Program.onPASyncError += new PASync.ErrorInput(Program_onPASyncError);
            // The PASync exchange is created only when a folder is configured. Otherwise paSync
            // stays null for the whole session.
            if (!String.IsNullOrEmpty(ProgramSettings.Default.PASyncDir))
                paSync = new PASync.PowerAgentSynchronization(new DirectoryInfo(ProgramSettings.Default.PASyncDir), users, usersHidden, recordManager);
            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.2f;

            FileInfo fiSync = new FileInfo(Data.Utils.GetDataPath() + "sync.xml");
            // A missing or unreadable sync.xml leaves netSync null, and a fresh instance replaces
            // it.
            if (fiSync.Exists)
                netSync = NetSynchronization.LoadFromFile(fiSync.FullName);
            if (netSync == null)
                netSync = new NetSynchronization();
            NetSync.Program.Users = users;
            // Clearing happens before the operation loop further down, so only operations still in
            // the list are turned into transfer controls.
            netSync.Operations.ClearFinishOperations();
            netSync.Operations.ClearHotOperations();
            netSync.UserDeletedFromNet += new Data.User.UserAction(netSync_UserDeletedFromNet);
            netSync.ManagedUsers = Program.users;

            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.3f;
            // Countries are sorted once at start with CountrySorter.
            lstCountry = new UI.CountryList.CountryManager();
            lstCountry.Sort(new UI.CountryList.CountrySorter());
            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.4f;

            Program.localTracks = new Data.Track.TracksManager();

            {
                // Tracks follow the same rule as users: a stored version from 1 to 639 loads them
                // without the broken check, and then every track is saved back to its own folder.
                bool checkBroken = true;
                if (nactVersion > 0 && nactVersion < VERSION_NO_CHECK_BORDER)
                    checkBroken = false;

                localTracks.AddRange(Data.Track.TrackLoader.LoadDirectoryTrack(Data.Utils.GetTracksPath(), 1, checkBroken));
                // The second load calls GetTracksPath again, and it does so only when the user
                // route folder is enabled and SetUserRoutesDir returns true.
                if (ProgramSettings.Default.UserRouteDirEnabled && Data.Utils.SetUserRoutesDir(ProgramSettings.Default.UserRouteDir))
                    localTracks.AddRange(Data.Track.TrackLoader.LoadDirectoryTrack(Data.Utils.GetTracksPath(), 1, checkBroken));
                localTracks.AddRange(Data.Track.TrackLoader.LoadDirectoryTrack(Data.Utils.GetTracksSecondaryPath(), 1, checkBroken));

                if (!checkBroken)
                {
                    foreach (Data.Track.Track t in localTracks)
                        Data.Track.Track.Save(t, t.Dir);
                }
            }
            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.5f;

            // Netracks:
            FileInfo fiNetTracks = new FileInfo(Data.Utils.GetDataPath() + "nettracks.xml");
            // The net track list is built over the local tracks. Entries saved in nettracks.xml
            // are merged in only when that file loads.
            netTracks = new Data.Track.TrackNetManager(localTracks);
            Data.Track.TrackNetManager nets = Data.Track.TrackNetManager.LoadFromFile(fiNetTracks);
            if (nets != null)
                netTracks.Update(nets);
            netTracks.ClearUpdateInfo();

            netSync.ManagedTracks = netTracks;

            // Each pending operation kept in sync.xml gets a matching transfer control. Track file
            // downloads and uploads go to the track transfers, and record uploads go to the record
            // transfers.
            transfares = new NetTransfareManager(users, netSync, recordManager);
            transfares.OnTrackTransfareFailed += SelraNia.UI.Tracks.TrackDialogs.TrackTransfareFailedDialog;
            foreach (NetOperation item in netSync.Operations)
            {
                NetGetTrackFilePart getItem = item as NetGetTrackFilePart;
                if (getItem != null)
                {
                    transfares.AddTrackTransfare(new NetTrackTransfareControl(netSync, localTracks, getItem));
                }

                NetSetTrackFilePart setItem = item as NetSetTrackFilePart;
                if (setItem != null)
                {
                    transfares.AddTrackTransfare(new NetTrackTransfareControl(netSync, localTracks, setItem));
                }

                NetUploadRecordOperation uploadItem = item as NetUploadRecordOperation;
                if (uploadItem != null)
                {
                    transfares.AddRecordTransfare(new NetRecordTransfareControl(netSync, recordManager, uploadItem));
                }
            }

            // The records are copied to an array first, so the loop does not enumerate
            // recordManager itself while UploadRecord runs. Every record in the OutBox is queued
            // for upload at each start.
            Data.Record.TrainingRecord[] staticArray = new Data.Record.TrainingRecord[recordManager.Count];
            recordManager.CopyTo(staticArray, 0);
            foreach (Data.Record.TrainingRecord rec in staticArray)
            {
                transfares.UploadRecord(rec);
            }

            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.6f;

            devices = new DeviceManagersList();

            // The device lists are read from devices.xml and ant_devices.xml. A null result, for
            // example when a file is missing, gives a new empty manager.
            Device.TalroDor.TalroDorDeviceManager jouleDevices = Device.TalroDor.TalroDorDeviceManager.LoadFromFile(new FileInfo(Data.Utils.GetDataPath() + "devices.xml"));
            if (jouleDevices == null)
                jouleDevices = new Device.TalroDor.TalroDorDeviceManager();

            jouleDevices.CadenceEnabled = ProgramSettings.Default.DevRENVEVIACadenceEnabled;
            jouleDevices.HeartRateEnabled = ProgramSettings.Default.DevRENVEVIAHeartRateEnabled;
			// The Joule channel is always on, whatever the settings say, and start-up also forces
			// DevRENVEVIAJouleEnabled to true.
			jouleDevices.JouleEnabled = true;
            
            Device.ANTDevice.AntDevicesManager antDevices = Device.ANTDevice.AntDevicesManager.LoadFromFile(new FileInfo(Data.Utils.GetDataPath() + "ant_devices.xml"));
            if (antDevices == null)
                antDevices = new Device.ANTDevice.AntDevicesManager();

            antDevices.CadenceEnabled = ProgramSettings.Default.DevRENVEVIACadenceEnabled;
            antDevices.HeartRateEnabled = ProgramSettings.Default.DevRENVEVIAHeartRateEnabled;

            // Only one of the two managers searches at start. ANT searches when DevFindANT or
            // DevLowEnd is set, and the other manager searches otherwise.
            jouleDevices.FindingEnabled = ProgramSettings.Default.DevFindTalroDor;
            antDevices.FindingEnabled = ProgramSettings.Default.DevFindANT || ProgramSettings.Default.DevLowEnd;
            Device.TalroDor.LowEndProfileFunction.TalroDorProfileFunctionManager.GlobalCircumference = ProgramSettings.Default.DevLowEndCircumference;
            Device.TalroDor.LowEndProfileFunction.TalroDorProfileFunctionManager.GlobalSelectedTrainerID = ProgramSettings.Default.DevLowEndTrainer;
            antDevices.LowEndStyle = ProgramSettings.Default.DevLowEnd;

            // device searching
            if (ProgramSettings.Default.DevFindANT || ProgramSettings.Default.DevLowEnd)
                antDevices.FindNewDevices();
            else
                jouleDevices.FindNewDevices();

            // managers definitions
            Device.TalroDor.TalroDorDeviceManager joule = jouleDevices;
            Device.ANTDevice.AntDevicesManager ant = antDevices;


            // All device managers are registered in this order. The Cyclus2 and Daltania settings
            // below are applied through devices after registration.
            devices.AddManager(joule);
            devices.AddManager(ant);
            devices.AddManager(new Device.ELNERIO.ElnerioDeviceManager());
            devices.AddManager(new Device.AirStreem.AirStreemDeviceManager());
            devices.AddManager(new Device.DALTANIA.DaltaniaDeviceManager());
            devices.AddManager(new Device.Cyclus2.Cyclus2DeviceManager());
            devices.AddManager(new Device.Elite.EliteDeviceManager());
            devices.AddManager(new Device.ErgoLine.ErgoLineManager());

            devices.Cyclus2Manager.DeafultRealSet.Crank = ProgramSettings.Default.Cyclus2DefCrack;
            devices.Cyclus2Manager.DeafultRealSet.FrontCount = ProgramSettings.Default.Cyclus2DefFront;
            devices.Cyclus2Manager.DeafultRealSet.RearCount = ProgramSettings.Default.Cyclus2DefRear;
            devices.DaltaniaManager.ComFinding = ProgramSettings.Default.DaltaniaFindingCOM;
            devices.DaltaniaManager.IPFinding = ProgramSettings.Default.DaltaniaFindingIP;
            devices.DaltaniaManager.BlueToothPort = ProgramSettings.Default.DaltaniaBlueToothPort;
            devices.DaltaniaManager.BlueToothSearchingEnabled = ProgramSettings.Default.DaltaniaBlueToothEnable;

            // Each IP list setting may be null, for example when it was never saved. In that case
            // nothing is added, and the collection is copied to an array because AddRange takes a
            // sequence of strings.
            if (ProgramSettings.Default.DaltaniaIPList != null)
            {
                String[] ips = new String[ProgramSettings.Default.DaltaniaIPList.Count];
                ProgramSettings.Default.DaltaniaIPList.CopyTo(ips, 0);
                devices.DaltaniaManager.IPFindList.AddRange(ips);
            }
            if (ProgramSettings.Default.Cyclus2IPList != null)
            {
                String[] ips = new String[ProgramSettings.Default.Cyclus2IPList.Count];
                ProgramSettings.Default.Cyclus2IPList.CopyTo(ips, 0);
                devices.Cyclus2Manager.IPFindList.AddRange(ips);
            }

            // The migration needs the users loaded above, because it writes one workout list for
            // each user.
            MigrateSectionsProfiles();

            if (ProgramSettings.Default.ScreenSaverResetNeed)
                UI.TrainingUI.TrainingPanel.ScreenSaverCheckOut();

            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.7f;

            // The main form is created and shown before the context takes it over. Modules that
            // invoke on the UI thread, such as the country update and the video snapshots below,
            // need it to exist first.
            mainForm = new UI.frmMain();

            mainForm.Show();
            context = new ApplicationContext();
            context.MainForm = mainForm;


            UI.frmRENVEVIAStartProgress.StatusInPerc = 0.9f;

            Video.Program.MainForm = mainForm;
            NetSync.Program.MainForm = mainForm;
            Device.Program.MainForm = mainForm;
            PASync.Program.MainForm = mainForm;

            // Countries download: its answer comes back through NetSync.Program.MainForm
            if (Countries.CountriesAPI == null || Countries.CountriesAPI.Count == 0)
            {
                // The country download starts only when no API country list is held yet.
                Countries.UpdateApiCountries();
            }

            // transfare manager have to be started before local track video shot 
            transfares.ReLoadFastDownloads(localTracks);

            // video shot managed: start after mainform is created and shown because of Invoke
            Video.TrackVideoShot vshot = null;
            // Only tracks with a video and no running transfer are checked. A missing snapshot
            // file queues the track for a snapshot.
            foreach (Data.Track.Track track in localTracks)
            {
                if (!string.IsNullOrEmpty(track.Video) && NetTransfares.GetTrackTransfare(track) == null)
                {
                    FileInfo fInfVideo = new FileInfo(track.VideoSnapShotPath);
                    if (!fInfVideo.Exists)
                    {
                        if (vshot == null)
                            vshot = new Video.TrackVideoShot();
                        vshot.TracksToSnapShot.Add(track);
                    }
                    else if (fInfVideo.Length < 10)
                    {
                        // A snapshot file shorter than 10 bytes marks the track's video as broken,
                        // and no new snapshot is taken for it.
                        track.VideoBroken = true;
                    }
                }
            }
            // The snapshot worker is created only when at least one track needs a snapshot, and it
            // is started once after the loop.
            if (vshot != null)
                vshot.Start();

            Program.keysConroller = new UI.KeysController();
            UI.frmRENVEVIAStartProgress.EndStarting();

            ProgramUpdateApply.UpdateCheck();

            // The GE window shows metric units only when the program's Units setting is Metric.
            GoogleEarth.UI.GooglePlug.MainInstance.WindowSettings.MetricUnits = (Units == Data.ProgramDataUnits.Metric);

            try
            {
                // Blocks until the main form closes. An exception escaping the loop is logged with
                // a fatal message and shown to the user, and shutdown then continues.
                Application.Run(context);
            }
            catch (Exception ex)
            {
                Program.ProgramError(Resource.UnknownFatalError, ex);
            }

            // This code runs only after the message loop has ended. Devices are released, and
            // CorrectLastExit is saved as true so the next start does not report an abnormal exit.
            devices.Dispose();

            ProgramSettings.Default.CorrectLastExit = true;
            ProgramSettings.Default.Save();

            Application.Exit();
        }


        /// <summary>
        /// The workouts file of older versions (SectionsProfiles.xml) becomes a workouts list of
        /// each rider; the old file is then deleted.
        /// </summary>
        internal static void MigrateSectionsProfiles()
        {
            FileInfo profileFile = new FileInfo(Data.Utils.GetDataPath() + "SectionsProfiles.xml");
            if (profileFile.Exists)
            {
                // The old file is rewritten in memory so that its element names match the _Old
                // classes before it is loaded. The file on disk is not changed.
                string json = File.ReadAllText(profileFile.FullName);
                json = json.Replace("SectionsProfile", "SectionsProfile_Old");
                json = json.Replace("SectionsListItem", "SectionsListItem_Old");

                var profiles_old = Training.Section.SectionsProfileList_Old.LoadFromString(json);
                var profilesNew = profiles_old.ConvertToNew();

                // One converted list is reused for every user. Before each save its owner, and the
                // author and user ID of every item, are set to that user. With no users, nothing
                // is saved before the file is deleted.
                foreach (var user in Users)
                {
                    profilesNew.ListOwner = user;
                    foreach (var item in profilesNew)
                    {
                        item.Author = user.UserName;
                        item.UserID = user.GID;
                    }

                    profilesNew.Save();
                }

                // Deleting the old file makes the migration run only once. An exception thrown
                // earlier leaves the file in place for the next start.
                File.Delete(profileFile.FullName);
            }
        }

        static void Program_onProgramError(string usrMsg, Exception origException)
        {
            ProgramError(usrMsg, origException, "GE");
        }

        /// <summary>
        /// Runs the headless sync mode. It uses the same single-instance check and the same
        /// settings, identity, users, records, sync and track steps as StartNormal, but no devices,
        /// video or GE setup, and a hidden form.
        /// </summary>
        private static void StartSynchronizate()
        {
            try
            {
                Process[] processList = Process.GetProcesses();

                foreach (Process p in processList)
                {
                    if (p.Id != Process.GetCurrentProcess().Id)
                    {
                        try
                        {
                            if (p.MainModule == null)
                                continue;
                        }
                        catch
                        {
                            continue;
                        }

                        if (p.MainModule.FileName.ToLower().CompareTo(Process.GetCurrentProcess().MainModule.FileName.ToLower()) == 0
                                && p.MainModule.ModuleName.ToLower().CompareTo(Process.GetCurrentProcess().MainModule.ModuleName.ToLower()) == 0)
                            return;
                    }
                }
            }
            catch { }

            // In sync mode the single-instance check always runs, whatever LastSyncStart says.
            if (!SettingsBackUp.Init())
                return;

            NetSync.Program.ErrorManager = errorManager;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en");

            Video.Program.OnVideoError += new Video.ErrorInput(Program_OnVideoError);
            NetSync.Program.onProgramError += new NetSync.ErrorInput(Program_onNetSyncError);


            // Here Upgrade is not wrapped in a try, so a failing upgrade leaves the stored version
            // unchanged for the next start.
            if (ProgramSettings.Default.LastVersion != 4210)
            {
                ProgramSettings.Default.Upgrade();
                ProgramSettings.Default.LastVersion = 4210;
                ProgramSettings.Default.Save();
            }

            Thread.CurrentThread.CurrentUICulture = ProgramSettings.Default.LangCode;
            NetSync.Program.ProgramCulture = ProgramSettings.Default.LangCode;
            if (!String.IsNullOrEmpty(ProgramSettings.Default.SyncServiceURL))
                NetSync.Program.WEB_SERVICE_URL = ProgramSettings.Default.SyncServiceURL;
            if (!String.IsNullOrEmpty(ProgramSettings.Default.SyncApiURL))
                NetSync.Program.API_URL = ProgramSettings.Default.SyncApiURL;

            ProgramSettings.Default.ShellCount++;
            // Records that this start was a sync start. The next normal start then skips its own
            // single-instance scan.
            ProgramSettings.Default.LastSyncStart = true;

            if (String.IsNullOrEmpty(ProgramSettings.Default.GeneratedFingerPrint))
                ProgramSettings.Default.GeneratedFingerPrint = String.Format("{0}-{1:yyyyMMddHHmmss}-{2}-{3}", Environment.MachineName, DateTime.Now, DateTime.Now.Millisecond, Environment.TickCount);
            ProgramSettings.Default.Save();

            Data.PCIdentificator ID = Data.PCIdentificator.GetPCIdentificator(ProgramSettings.Default.SerialNumber, ProgramSettings.Default.SerialNumberMail, ProgramSettings.Default.GeneratedFingerPrint);

            if (ID == null)
                Program.ProgramError(new ApplicationException("PC ID is corrupted"));
            Data.PCIdentificator.CurrentID = ID;

            users = new Data.User.UsersManager();
            usersHidden = new Data.User.UsersManager();

            DirectoryInfo diUsr = new DirectoryInfo(Data.Utils.GetDataPath() + "Users");
            if (!diUsr.Exists)
                try
                {
                    diUsr.Create();
                }
                catch (Exception ex)
                {
                    // Errors in sync mode carry no user text, so they are only logged and never
                    // open a message box.
                    Program.ProgramError(new ApplicationException("cannot create user directory", ex));
                    return;
                }

            users.LoadUsersFromDirectory(diUsr, true);

            DirectoryInfo diUsrHidden = new DirectoryInfo(Data.Utils.GetDataPath() + "Users\\Hidden");
            if (!diUsrHidden.Exists)
                try
                {
                    diUsrHidden.Create();
                }
                catch (Exception ex)
                {
                    Program.ProgramError(new ApplicationException("cannot create user directory", ex));
                    return;
                }

            usersHidden.LoadUsersFromDirectory(diUsrHidden, true);
            foreach (Data.User.User u in usersHidden)
                u.Hidden = true;

            // init directories for records:
            DirectoryInfo diRoot = new DirectoryInfo(Data.Record.TrainingRecord.GetRecordFolder(Data.Record.TrainingRecord.TrainingRecordStoreType.Root));
            DirectoryInfo diSet = new DirectoryInfo(Data.Record.TrainingRecord.GetRecordFolder(Data.Record.TrainingRecord.TrainingRecordStoreType.OutBox));
            DirectoryInfo diTrash = new DirectoryInfo(Data.Record.TrainingRecord.GetRecordFolder(Data.Record.TrainingRecord.TrainingRecordStoreType.ErrorItems));
            DirectoryInfo diSync = new DirectoryInfo(Data.Record.TrainingRecord.GetRecordFolder(Data.Record.TrainingRecord.TrainingRecordStoreType.SentItems));

            try
            {
                if (!diRoot.Exists)
                    diRoot.Create();
                if (!diSet.Exists)
                    diSet.Create();
                if (!diTrash.Exists)
                    diTrash.Create();
                if (!diSync.Exists)
                    diSync.Create();
            }
            catch (Exception ex)
            {
                Program.ProgramError(new ApplicationException("cannot create records directory", ex));
                return;
            }
            Program.recordManager = new Data.Record.TrainingRecordManager(diSet);

            FileInfo fiSync = new FileInfo(Data.Utils.GetDataPath() + "sync.xml");
            if (fiSync.Exists)
                netSync = NetSynchronization.LoadFromFile(fiSync.FullName);
            if (netSync == null)
                netSync = new NetSynchronization();
            NetSync.Program.Users = users;
            netSync.Operations.ClearFinishOperations();
            netSync.Operations.ClearHotOperations();
            netSync.UserDeletedFromNet += new Data.User.UserAction(netSync_UserDeletedFromNet);
            netSync.ManagedUsers = users;

            lstCountry = new UI.CountryList.CountryManager();
            lstCountry.Sort(new UI.CountryList.CountrySorter());

            Program.localTracks = new Data.Track.TracksManager();
            // Sync mode always loads tracks with the broken check on, whatever version was stored
            // before.
            localTracks.AddRange(Data.Track.TrackLoader.LoadDirectoryTrack(Data.Utils.GetTracksPath(), 1, true));
            if (ProgramSettings.Default.UserRouteDirEnabled && Data.Utils.SetUserRoutesDir(ProgramSettings.Default.UserRouteDir))
                localTracks.AddRange(Data.Track.TrackLoader.LoadDirectoryTrack(Data.Utils.GetTracksPath(), 1, true));
            localTracks.AddRange(Data.Track.TrackLoader.LoadDirectoryTrack(Data.Utils.GetTracksSecondaryPath(), 1, true));

            transfares = new NetTransfareManager(users, netSync, recordManager);
            transfares.OnTrackTransfareFailed += SelraNia.UI.Tracks.TrackDialogs.TrackTransfareFailedDialog;
            foreach (NetOperation item in netSync.Operations)
            {
                NetGetTrackFilePart getItem = item as NetGetTrackFilePart;
                if (getItem != null)
                {
                    transfares.AddTrackTransfare(new NetTrackTransfareControl(netSync, localTracks, getItem));
                }

                NetSetTrackFilePart setItem = item as NetSetTrackFilePart;
                if (setItem != null)
                {
                    transfares.AddTrackTransfare(new NetTrackTransfareControl(netSync, localTracks, setItem));
                }

                NetUploadRecordOperation uploadItem = item as NetUploadRecordOperation;
                if (uploadItem != null)
                {
                    transfares.AddRecordTransfare(new NetRecordTransfareControl(netSync, recordManager, uploadItem));
                }
            }

            Data.Record.TrainingRecord[] staticArray = new Data.Record.TrainingRecord[recordManager.Count];
            recordManager.CopyTo(staticArray, 0);
            foreach (Data.Record.TrainingRecord rec in staticArray)
            {
                transfares.UploadRecord(rec);
            }

            // The sync window is kept invisible. The loop ends only when that form closes.
            mainForm = new UI.frmSyncMode();
            context = new ApplicationContext();
            context.MainForm = mainForm;
            mainForm.Visible = false;

            NetSync.Program.MainForm = mainForm;

            try
            {
                // After the loop returns, sync mode neither disposes devices nor sets
                // CorrectLastExit.
                Application.Run(context);
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
            }
        }
    }
}
