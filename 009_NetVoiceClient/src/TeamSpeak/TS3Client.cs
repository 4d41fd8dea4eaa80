/*
 * Wraps the TeamSpeak 3 client library through P/Invoke as one static, process-wide client.
 * Initialize must run first. It starts the library and creates the server connection handler,
 * whose id is kept in scHandlerID and used by every later call. A typical sequence reads the
 * device and mode lists, opens the capture and playback devices, calls Connect, optionally calls
 * MoveToChannel, and ends with Close. Close disconnects and then tears down the handler and the
 * library. Most wrappers turn the library's return code into a bool or null, with zero meaning
 * success. They copy library-allocated strings into managed strings and then release the native
 * memory with ts3client_freeMemory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Globalization;

namespace NetVoiceClient.TeamSpeak
{
    /// <summary>
    /// Client Wrapper for Team Speak 3
    /// </summary>
    public class TS3Client
    {
        /// <summary>
        /// Pairs a device's display name with the id the library expects when opening it. ToString
        /// returns the name, so the object displays as its name wherever ToString is used.
        /// </summary>
        public class DevInfo
        {
            public string name;
            public string devid;

            public DevInfo(string _name, string _id)
            {
                name = _name;
                devid = _id;
            }

            public override string ToString()
            {
                return name;
            }
        }

        /// <summary>
        /// Sent as the server password on every Connect call.
        /// </summary>
        private const string SERVER_PASSWORD = "SERVER_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Id of the single server connection handler. Initialize sets it, and every other method
        /// passes it to the library; before Initialize it holds 0.
        /// </summary>
        private static UInt64 scHandlerID;

        /// <summary>
        /// Selects a preprocessor setting. GetPreprocessorValue and SetPreProcessorValue map each
        /// member to the library's text key, e.g. VoiceActivationLevel to "voiceactivation_level".
        /// </summary>
        public enum PreProcessorConfigValueType
        {
            Name = 0,
            Denoise =1,
            VoiceActivationDetection=2,
            VoiceActivationLevel=3,
            ExtraBufferSize=4,
            AutomaticGainControl=5,
            AutomaticGainLevel=6,
            AutomaticGainMaxGain=7,
            LastPeriodDecibel=8            
        }

        /// <summary>
        /// Each import below returns a uint error code, and the wrappers in this class treat only 0
        /// as success.
        /// </summary>
        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_initClientLib(ref client_callback_struct arg0, ref client_callbackrare_struct arg1, LogTypes arg2, [MarshalAs(UnmanagedType.LPStr)] string arg3, [MarshalAs(UnmanagedType.LPStr)]string arg4);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_getClientLibVersion(out IntPtr arg0);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_freeMemory(IntPtr arg0);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_closeCaptureDevice(UInt64 serverConnectionHandlerID);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_closePlaybackDevice(UInt64 serverConnectionHandlerID);
        
        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_getClientSelfVariableAsString(UInt64 serverConnectionHandlerID, ClientProperties flag, out IntPtr retVal);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_activateCaptureDevice(UInt64 serverConnectionHandlerID);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_spawnNewServerConnectionHandler(int port, out ulong arg0);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_openCaptureDevice(UInt64 arg0, [MarshalAs(UnmanagedType.LPStr)]string modeID, [MarshalAs(UnmanagedType.LPStr)]string devID);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_setPreProcessorConfigValue(UInt64 arg0,[MarshalAs(UnmanagedType.LPStr)]string prop,[MarshalAs(UnmanagedType.LPStr)]string value);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_openPlaybackDevice(UInt64 arg0, string modeID, string devID);

        [DllImport("ts3client_win32.dll",CharSet=CharSet.Ansi)]        
        public static extern uint ts3client_requestClientMove(ulong srvID, ushort clientID, ulong channelID,string pass, string retCode);

        [DllImport("ts3client_win32.dll")]
        private static extern uint ts3client_getClientID(UInt64 arg0, out UInt16 result);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_getConnectionStatus(UInt64 arg0, ref int status);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_createIdentity(out IntPtr arg0);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_getPlaybackModeList(out IntPtr arg0);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_getCaptureModeList(out IntPtr arg0);

        [DllImport("ts3client_win32.dll",CharSet= CharSet.Ansi)]
        public static extern uint ts3client_getPlaybackDeviceList(string mode,out IntPtr arg0);

        [DllImport("ts3client_win32.dll", CharSet = CharSet.Ansi)]
        public static extern uint ts3client_getCaptureDeviceList(string mode, out IntPtr arg0);

        /// <summary>
        /// channelsID is passed by reference; Connect supplies an empty string for it.
        /// </summary>
        [DllImport("ts3client_win32.dll",CharSet = CharSet.Ansi)]
        public static extern uint ts3client_startConnection(UInt64 arg0, string identity, string ip, UInt32 port, string nick, ref string channelsID, string defaultchannelpassword, string serverpassword);

        [DllImport("ts3client_win32.dll", CharSet = CharSet.Ansi)]
        public static extern uint ts3client_playWaveFile(UInt64 arg0, string wavFilePath);
        
        [DllImport("ts3client_win32.dll", CharSet = CharSet.Ansi)]
        public static extern uint ts3client_getPreProcessorConfigValue(UInt64 arg0, string ident, out IntPtr result);

        [DllImport("ts3client_win32.dll", CharSet = CharSet.Ansi)]
        public static extern uint ts3client_getPreProcessorInfoValueFloat(UInt64 arg0, string ident, out float retVal);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_stopConnection(UInt64 arg0, [MarshalAs(UnmanagedType.LPStr)]string arg1);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_destroyServerConnectionHandler(UInt64 arg0);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_destroyClientLib();

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_getChannelVariableAsString(ulong arg0, ulong arg1, ChannelProperties arg2, out IntPtr arg3);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_getErrorMessage(UInt32 arg0, IntPtr arg1);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_setLocalTestMode(UInt64 arg0, int status);

        [DllImport("ts3client_win32.dll")]
        public static extern uint ts3client_getClientVariableAsString(UInt64 arg0, UInt16 arg1, ClientProperties arg2, out IntPtr arg3);

        /// <summary>
        /// Returns the connection status
        /// </summary>
        public static bool Connected
        {
            // The status is queried live on every read. A failed query counts as disconnected.
            // Otherwise only status values above 1 count as connected, so 0 and 1 both give false.
            get
            {
                int status = 0;
                uint retc = ts3client_getConnectionStatus(scHandlerID, ref status);

                if (retc != 0)
                {
                    return false;
                }

                return status > 1;                
            }
        }

        public static bool Initialize()
        {
            try
            {
                // Both callback structs are passed in their freshly constructed default state, and
                // library logging is switched off with LogType_NONE.
                client_callback_struct notif = new client_callback_struct();
                client_callbackrare_struct nf2 = new client_callbackrare_struct();

                uint retc = ts3client_initClientLib(ref notif, ref nf2, LogTypes.LogType_NONE, null, "");

                if (retc != 0)
                {
                    return false;
                }

                IntPtr retPointerr = IntPtr.Zero;

                ts3client_getPlaybackModeList(out retPointerr);
                string iPointer = Marshal.PtrToStringAnsi(retPointerr);

                
                ts3client_freeMemory(retPointerr);

                // The library must be initialized before this step, because the handler is spawned
                // inside it. Port 0 is passed, and the new id lands in the shared scHandlerID.
                retc = ts3client_spawnNewServerConnectionHandler(0, out scHandlerID);


                if (retc != 0)
                {
                    return false;
                }
                                
                return true;
            }
            catch (Exception termExc)
            {
                Program.ProgramError(termExc);                
                return false;
            }
        }

        /// <summary>
        /// returns a personal identity value. 
        /// </summary>
        /// <param name="prop"></param>
        /// <returns></returns>
        public static string GetClientValue(ClientProperties prop)
        {
            IntPtr retVarr = IntPtr.Zero;
            // Reads a property of the client itself on the shared handler. On an error code the
            // method returns null. Otherwise it copies the ANSI string and frees the library's
            // buffer.
            uint retc = ts3client_getClientSelfVariableAsString(scHandlerID, prop, out retVarr);

            if (retc != 0)
            {
                return null;
            }
            string retVal = Marshal.PtrToStringAnsi(retVarr);
            ts3client_freeMemory(retVarr);

            return retVal;
        }

        public static string GetPreprocessorValue(PreProcessorConfigValueType type)
        {
            string ident = "";

            switch (type)
            {
                case PreProcessorConfigValueType.Name: ident = "name"; break;
                case PreProcessorConfigValueType.Denoise: ident = "denoise"; break;
                case PreProcessorConfigValueType.VoiceActivationDetection: ident = "vad"; break;
                case PreProcessorConfigValueType.VoiceActivationLevel: ident = "voiceactivation_level"; break;
                case PreProcessorConfigValueType.ExtraBufferSize: ident = "vad_extrabuffersize"; break;
                case PreProcessorConfigValueType.AutomaticGainControl: ident = "agc"; break;
                case PreProcessorConfigValueType.AutomaticGainLevel: ident = "agc_level"; break;
                case PreProcessorConfigValueType.AutomaticGainMaxGain: ident = "agc_max_gain"; break;
                case PreProcessorConfigValueType.LastPeriodDecibel: ident = "decibel_last_period"; break;
            }

            // LastPeriodDecibel goes through the float info call instead of the string config
            // call. The float is formatted with the invariant culture, so -42.5 becomes "-42.5" on
            // every locale rather than "-42,5".
            if (type != PreProcessorConfigValueType.LastPeriodDecibel)
            {

                IntPtr result = IntPtr.Zero;
                uint retCode = ts3client_getPreProcessorConfigValue(scHandlerID, ident, out result);

                // A failing config read returns null, so callers must check for it before parsing
                // the text.
                if (retCode != 0)
                {
                    return null;
                }

                string iPointer = Marshal.PtrToStringAnsi(result);
                ts3client_freeMemory(result);

                return iPointer;
            }
            else
            {
                //for some reason the above didn't work for last_period_decibel...                
                float retVal = 0;

                ts3client_getPreProcessorInfoValueFloat(scHandlerID, ident, out retVal);
                return retVal.ToString(CultureInfo.InvariantCulture);
            }            
        }

        /// <summary>
        /// Uses the same enum-to-key mapping as GetPreprocessorValue. The value reaches the library
        /// as text, so numbers must already be formatted by the caller. The method returns nothing,
        /// whatever the library answers.
        /// </summary>
        public static void SetPreProcessorValue(PreProcessorConfigValueType type,string val)
        {
            string ident = "";

            switch (type)
            {
                case PreProcessorConfigValueType.Name: ident = "name"; break;
                case PreProcessorConfigValueType.Denoise: ident = "denoise"; break;
                case PreProcessorConfigValueType.VoiceActivationDetection: ident = "vad"; break;
                case PreProcessorConfigValueType.VoiceActivationLevel: ident = "voiceactivation_level"; break;
                case PreProcessorConfigValueType.ExtraBufferSize: ident = "vad_extrabuffersize"; break;
                case PreProcessorConfigValueType.AutomaticGainControl: ident = "agc"; break;
                case PreProcessorConfigValueType.AutomaticGainLevel: ident = "agc_level"; break;
                case PreProcessorConfigValueType.AutomaticGainMaxGain: ident = "agc_max_gain"; break;
                case PreProcessorConfigValueType.LastPeriodDecibel: ident = "decibel_last_period"; break;
            }

            ts3client_setPreProcessorConfigValue(scHandlerID, ident, val);
        }

        /// <summary>
        /// Acts on the shared handler; the library's return code is not passed back to the caller.
        /// </summary>
        public static void CloseCaptureDevice()
        {            
            ts3client_closeCaptureDevice(scHandlerID);            
        }

        public static void ClosePlayBackDevice()
        {            
            ts3client_closePlaybackDevice(scHandlerID);        
        }

        public static void SetTestMode(bool testActive)
        {
            // The library receives 1 to switch local test mode on and 0 to switch it off.
            int tstVal = 0;
            if (testActive)
                tstVal = 1;

            ts3client_setLocalTestMode(scHandlerID, tstVal);
        }

        public static bool OpenCaptureDevice(string mode, DevInfo dev)
        {
            uint retCode = 0;

            // A null mode becomes "" and a null device becomes an empty id, so the library always
            // receives strings rather than null pointers. The result is true only when the library
            // returns 0.
            if (String.IsNullOrEmpty(mode))
                mode = "";

            if (dev == null)
            {
                retCode = ts3client_openCaptureDevice(scHandlerID, mode, "");
            }
            else
            {
                retCode = ts3client_openCaptureDevice(scHandlerID, mode, dev.devid);
            }

            if (retCode != 0)
            {
                return false;
            }


            return true;
        }

        public static bool MoveToChannel(int channelID)
        {
            // The own client id is passed as the client to move, and the channel id is widened from int,
            // so a negative id becomes a very large unsigned value.
            ushort ownClientID;
            if (ts3client_getClientID(scHandlerID, out ownClientID) != 0)
                return false;

            // Empty strings are sent as the channel password and as the return code.
            uint retCode = ts3client_requestClientMove(scHandlerID, ownClientID, (ulong)channelID, "", "");

            return retCode==0;
        }

        public static bool OpenPlayBackDevice(string mode, DevInfo dev)
        {
            // Mirrors OpenCaptureDevice for playback: null mode and null device both become empty
            // strings, and only return code 0 gives true.
            if (String.IsNullOrEmpty(mode))
                mode = "";

            uint retCode = 0;
            if (dev == null)
            {
                retCode = ts3client_openPlaybackDevice(scHandlerID, mode, "");
            }
            else
            {
                retCode = ts3client_openPlaybackDevice(scHandlerID, mode, dev.devid);
            }

            if (retCode != 0)
            {
                return false;
            }

            return true;
        }

        public static void Connect(string ipTarget)
        {                        
            IntPtr pointerVal = IntPtr.Zero;
            // A new identity is created on every call, so none is reused between connections. On
            // any failure the method returns silently, so callers use Connected to learn the
            // outcome.
            uint retc = ts3client_createIdentity(out pointerVal);
            if (retc != 0)
            {                
                return;
            }

            string identity = Marshal.PtrToStringAnsi(pointerVal);
            string retChannelId = "";
            // Connects to the fixed port 9987. The nickname is the machine name followed by the
            // current millisecond (0 to 999), e.g. machine "LAB7" at 437 ms gives "LAB7437". The
            // default channel password is empty.
            retc = ts3client_startConnection(scHandlerID, identity, ipTarget, 9987, Environment.MachineName + DateTime.Now.Millisecond.ToString(), ref retChannelId, "", SERVER_PASSWORD);
            if (retc != 0)
            {
                return;
            }

            ts3client_freeMemory(pointerVal);
            // The 500 ms pause only delays the return after a successful start; Connected reports
            // the actual state.
            Thread.Sleep(500);
        }

        /// <summary>
        /// Reads the library's null-terminated array of record pointers. Each record holds a name
        /// pointer at offset 0 and an id pointer at offset 4. Slots are read in 4-byte steps, so
        /// the layout assumes 4-byte pointers.
        /// </summary>
        public static DevInfo[] GetCaptureDevices()
        {
            List<DevInfo> retDevs = new List<DevInfo>();

            IntPtr bssPointer = IntPtr.Zero;
            // An empty mode string is passed. A failing call yields null rather than an empty
            // array, so callers must handle both results.
            uint ret = ts3client_getCaptureDeviceList("", out bssPointer);            
            if (ret != 0)
            {
                return null;
            }

            IntPtr eachPtr = Marshal.ReadIntPtr(bssPointer);

            // When the first slot is already null, there are no devices and an empty array is
            // returned at once.
            if (eachPtr == IntPtr.Zero)
            {
                return retDevs.ToArray();
            }

            IntPtr iPoint = Marshal.ReadIntPtr(eachPtr);

            int count = 0;
            // Trace for a list [r0, r1, null]: r0 is read and freed, count becomes 1, and offset 4
            // gives r1. Then count becomes 2, offset 8 holds null, and the loop breaks. The loop
            // also ends if a record's name pointer is null.
            while (iPoint != IntPtr.Zero)
            {                
                IntPtr sPoint = Marshal.ReadIntPtr(eachPtr, 4);

                string msg = Marshal.PtrToStringAnsi(iPoint);                
                
                string msg2 = Marshal.PtrToStringAnsi(sPoint);

                // Records with an empty name or an empty id are skipped, but their strings are
                // still freed below.
                if (!String.IsNullOrEmpty(msg) && !String.IsNullOrEmpty(msg2))
                {
                    retDevs.Add(new DevInfo(msg, msg2));
                }

                // Both strings and the record itself were allocated by the library, so each is
                // released before the next slot is read.
                ts3client_freeMemory(iPoint);
                ts3client_freeMemory(sPoint);
                ts3client_freeMemory(eachPtr);

                count++;
                eachPtr = Marshal.ReadIntPtr(bssPointer, 4 * count);

                if (eachPtr == IntPtr.Zero)
                {
                    break;
                }
                
                iPoint = Marshal.ReadIntPtr(eachPtr);
            }

            ts3client_freeMemory(eachPtr);
            ts3client_freeMemory(bssPointer);

            return retDevs.ToArray();
        }

        /// <summary>
        /// The mode list is a null-terminated array of string pointers, read in 4-byte steps. Each
        /// string is freed after reading, and the array itself is freed last. Trim is used only for
        /// the blank test, so kept entries stay untrimmed; e.g. ["A", " ", null] yields ["A"].
        /// </summary>
        public static string[] GetCaptureModes()
        {
            List<string> retDevs = new List<string>();

            IntPtr bssPointer = IntPtr.Zero;
            uint ret = ts3client_getCaptureModeList(out bssPointer);

            if (ret != 0)
            {
                return null;
            }

            IntPtr iPoint = Marshal.ReadIntPtr(bssPointer);                        

            int count = 0;
            while (iPoint != IntPtr.Zero)
            {                                
                string msg = Marshal.PtrToStringAnsi(iPoint);

                if (!String.IsNullOrEmpty(msg.Trim()))
                {
                    retDevs.Add(msg);
                }
                
                ts3client_freeMemory(iPoint);
                
                count++;
                iPoint = Marshal.ReadIntPtr(bssPointer, count * 4);                
            }
            
            ts3client_freeMemory(bssPointer);

            return retDevs.ToArray();
        }

        /// <summary>
        /// Same walk as GetCaptureDevices, over the playback list: same record layout, same skip
        /// rule for empty names or ids, and the same null-versus-empty result.
        /// </summary>
        public static DevInfo[] GetPlaybackDevices()
        {
            List<DevInfo> retDevs = new List<DevInfo>();

            IntPtr bssPointer = IntPtr.Zero;
            uint ret = ts3client_getPlaybackDeviceList("", out bssPointer);
            if (ret != 0)
            {
                return null;
            }

            IntPtr eachPtr = Marshal.ReadIntPtr(bssPointer);

            if (eachPtr == IntPtr.Zero)
            {
                return retDevs.ToArray();
            }

            IntPtr iPoint = Marshal.ReadIntPtr(eachPtr);


            int count = 0;
            while (iPoint != IntPtr.Zero)
            {
                IntPtr sPoint = Marshal.ReadIntPtr(eachPtr, 4);

                string msg = Marshal.PtrToStringAnsi(iPoint);

                string msg2 = Marshal.PtrToStringAnsi(sPoint);

                if (!String.IsNullOrEmpty(msg) && !String.IsNullOrEmpty(msg2))
                {
                    retDevs.Add(new DevInfo(msg, msg2));
                }

                ts3client_freeMemory(iPoint);
                ts3client_freeMemory(sPoint);
                ts3client_freeMemory(eachPtr);

                count++;
                eachPtr = Marshal.ReadIntPtr(bssPointer, 4 * count);

                if (eachPtr == IntPtr.Zero)
                {
                    break;
                }

                iPoint = Marshal.ReadIntPtr(eachPtr);
            }

            ts3client_freeMemory(eachPtr);
            ts3client_freeMemory(bssPointer);

            return retDevs.ToArray();
        }

        /// <summary>
        /// Same walk as GetCaptureModes, over the playback mode list: blank entries are dropped,
        /// and null is returned when the library call fails.
        /// </summary>
        public static string[] GetPlaybackModes()
        {            
            List<string> retDevs = new List<string>();

            IntPtr bssPointer = IntPtr.Zero;
            uint ret = ts3client_getPlaybackModeList(out bssPointer);
            if (ret != 0)
            {
                return null;
            }

            IntPtr iPoint = Marshal.ReadIntPtr(bssPointer);            

            int count = 0;
            while (iPoint != IntPtr.Zero)
            {                                             
                string msg = Marshal.PtrToStringAnsi(iPoint);
                                
                if (!String.IsNullOrEmpty(msg.Trim()))
                {
                    retDevs.Add(msg);
                }
                
                ts3client_freeMemory(iPoint);
                
                count++;
                iPoint = Marshal.ReadIntPtr(bssPointer, count * 4);                
            }

            ts3client_freeMemory(bssPointer);

            return retDevs.ToArray();
        }
        
        public static void PlayWmvFile(string path)
        {
            // Passes the path unchanged to ts3client_playWaveFile on the shared handler; the
            // return code is not passed back to the caller.
            ts3client_playWaveFile(scHandlerID, path);
        }
        

        public static void Disconnect()
        {
            // "leaving" is sent as the quit message. The 200 ms wait happens only when the stop
            // call succeeded.
            uint retCode = ts3client_stopConnection(scHandlerID, "leaving");
            if (retCode != 0)
            {                
                return;
            }
            Thread.Sleep(200);
        }
        
        public static void Close()
        {
            // The connection is stopped first and the handler destroyed next. The library is
            // destroyed last, and only if the handler teardown returned 0. scHandlerID keeps its
            // old value afterwards.
            Disconnect();

            uint retCode = ts3client_destroyServerConnectionHandler(scHandlerID);
            if (retCode != 0)            
                return;
            
            retCode = ts3client_destroyClientLib();                        
        }
        
    }
}
