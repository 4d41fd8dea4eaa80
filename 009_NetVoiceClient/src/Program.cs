/*
 * Holds the audio configuration exchanged with the voice wrapper, plus a static error channel for
 * the whole program. VoiceSettings has two kinds of values. The device and mode lists are fixed
 * when it is built. The user's selections and the voice detection level can still be changed
 * afterwards. Program exposes the machine identity from Data and sends error reports through one
 * static event. Every ProgramError overload ends in the two-argument version, which calls
 * subscribers only when at least one is attached.
 */
using System;
using Data;
using System.Windows.Forms;

namespace NetVoiceClient
{
    /// <summary>
    /// The selected device and mode fields start as null and are stored exactly as given, with no
    /// comparison against the offered lists.
    /// </summary>
    public class VoiceSettings
    {
        private TeamSpeak.TS3Client.DevInfo[] playbackDevices;
        private TeamSpeak.TS3Client.DevInfo[] captureDevices;
        private string[] playbackModes;
        private string[] captutureModes;
        private float AVDLevel;
        private TeamSpeak.TS3Client.DevInfo selCaptureDev;
        private TeamSpeak.TS3Client.DevInfo selPlaybackDev;
        private string selCaptureMode;
        private string selPlaybackMode;

        /// <summary>
        /// Capture devices come first in the argument list and playback devices second, the reverse
        /// of the field order. The arrays are kept by reference, so later changes the caller makes
        /// to them show through the getters.
        /// </summary>
        internal VoiceSettings(TeamSpeak.TS3Client.DevInfo[] capDevs,
            TeamSpeak.TS3Client.DevInfo[] playDevs,
            string[] capModes,string[] playModes,float avdLevel)
        {
            playbackDevices = playDevs;
            captureDevices = capDevs;
            captutureModes = capModes;
            playbackModes = playModes;
            AVDLevel = avdLevel;            
        }

        public float AutoVoiceDetectionLevel
        {
            get { return AVDLevel; }
            set { AVDLevel = value; }
        }

        public TeamSpeak.TS3Client.DevInfo[] PlayBackDevices
        {
            get { return playbackDevices; }
        }

        public TeamSpeak.TS3Client.DevInfo[] CaptureDevices
        {
            get { return captureDevices; }
        }

        public string[] PlayBackModes
        {
            get { return playbackModes; }
        }

        public string[] CaptureModes
        {
            get { return captutureModes; }
        }

        public string SelectedPlayBackMode
        {
            get { return selPlaybackMode; }
            set { selPlaybackMode = value; }
        }

        public string SelectedCaptureMode
        {
            get { return selCaptureMode; }
            set { selCaptureMode = value; }
        }

        public TeamSpeak.TS3Client.DevInfo SelectedPlayBackDevice
        {
            get { return selPlaybackDev; }
            set { selPlaybackDev = value; }
        }

        public TeamSpeak.TS3Client.DevInfo SelectedCaptureDevice
        {
            get { return selCaptureDev; }
            set { selCaptureDev = value; }
        }
    }

    public class Program
    {
        /// <summary>
        /// Subscribers receive a user message, an exception, or both; either argument may be null,
        /// depending on which overload raised the event.
        /// </summary>
        public static event ErrorInput onProgramError;

        /// <summary>
        /// Kindly provided for usage, please pay attention to underlying data-structures
        /// It is of type : PCIdentificator
        /// </summary>
        public static Data.PCIdentificator ID
        {
            get
            {
                return Data.PCIdentificator.CurrentID;
            }
        }

        public static void ProgramError(string usrMsg, Exception origException)
        {
            // When nobody has subscribed, the call is skipped and the report is simply dropped.
            if (onProgramError != null)
            {
                onProgramError.Invoke(usrMsg, origException);
            }            
        }

        public static void ProgramError(string usrMsg)
        {
            ProgramError(usrMsg, null);
        }

        public static void ProgramError(Exception origException)
        {
            ProgramError(null, origException);
        }
    }

}
