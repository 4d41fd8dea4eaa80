using System;
using System.Configuration;
using System.Globalization;
using NetVoiceClient.TeamSpeak;

namespace NetVoiceClient
{
    /// <summary>
    /// The program's one voice-chat client over TS3Client: device settings, joining a ride's
    /// channel on the voice server and the capture level for the voice-detection display.
    /// </summary>
    public class VoiceClient
    {
        private static VoiceClient globalInstance;
        private static bool soundOnCompilation = true;

        private VoiceSettings settings;
        private bool initialized;
        private int channelID;

        /// <summary>
        /// False leaves the voice library unloaded: the client then never connects.
        /// </summary>
        public static bool SoundOnCompilation
        {
            get { return soundOnCompilation; }
            set { soundOnCompilation = value; }
        }

        public static VoiceClient GlobalInstance
        {
            get
            {
                if (globalInstance == null)
                {
                    globalInstance = new VoiceClient();
                }
                return globalInstance;
            }
        }

        private VoiceClient()
        {
            if (soundOnCompilation)
            {
                initialized = TS3Client.Initialize();
            }

            if (initialized)
            {
                float level = -50f;
                float.TryParse(TS3Client.GetPreprocessorValue(TS3Client.PreProcessorConfigValueType.VoiceActivationLevel),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out level);
                settings = new VoiceSettings(TS3Client.GetCaptureDevices(), TS3Client.GetPlaybackDevices(),
                    TS3Client.GetCaptureModes(), TS3Client.GetPlaybackModes(), level);
            }
            else
            {
                settings = new VoiceSettings(null, null, null, null, -50f);
            }
        }

        public VoiceSettings GetSettings()
        {
            return settings;
        }

        /// <summary>
        /// Reopens the devices with the selected modes and sets the voice detection; a level of
        /// -50 or lower turns detection off.
        /// </summary>
        public void ApplySettings()
        {
            if (!initialized)
            {
                return;
            }

            TS3Client.CloseCaptureDevice();
            TS3Client.ClosePlayBackDevice();
            TS3Client.OpenCaptureDevice(settings.SelectedCaptureMode, settings.SelectedCaptureDevice);
            TS3Client.OpenPlayBackDevice(settings.SelectedPlayBackMode, settings.SelectedPlayBackDevice);

            bool vad = settings.AutoVoiceDetectionLevel > -50f;
            TS3Client.SetPreProcessorValue(TS3Client.PreProcessorConfigValueType.VoiceActivationDetection, vad ? "true" : "false");
            TS3Client.SetPreProcessorValue(TS3Client.PreProcessorConfigValueType.VoiceActivationLevel,
                settings.AutoVoiceDetectionLevel.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The channel last joined, 0 when none.
        /// </summary>
        public int ChannelID
        {
            get { return channelID; }
        }

        public bool Connected
        {
            get { return initialized && TS3Client.Connected; }
        }

        /// <summary>
        /// Connects to the voice server that the VoiceServer setting names, if not yet connected,
        /// and moves into the channel.
        /// </summary>
        public void ConnectToServer(int channel)
        {
            if (!initialized)
            {
                return;
            }

            if (!TS3Client.Connected)
            {
                TS3Client.Connect(VoiceClientSettings.Default.VoiceServer);
            }

            if (TS3Client.Connected && TS3Client.MoveToChannel(channel))
            {
                channelID = channel;
            }
        }

        public void Disconnect()
        {
            if (!initialized)
            {
                return;
            }

            TS3Client.Disconnect();
            channelID = 0;
        }

        /// <summary>
        /// Capture level of the last period in decibels; -50 (silence on the display) while the
        /// library is not loaded.
        /// </summary>
        public float CaptureDecibele
        {
            get
            {
                if (!initialized)
                {
                    return -50f;
                }

                float db;
                if (!float.TryParse(TS3Client.GetPreprocessorValue(TS3Client.PreProcessorConfigValueType.LastPeriodDecibel),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out db))
                {
                    return -50f;
                }
                return db;
            }
        }
    }

    /// <summary>
    /// The voice client's settings (config file): the address of the voice server.
    /// </summary>
    public sealed class VoiceClientSettings : ApplicationSettingsBase
    {
        private static VoiceClientSettings defaultInstance = (VoiceClientSettings)Synchronized(new VoiceClientSettings());

        public static VoiceClientSettings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string VoiceServer
        {
            get { return (string)this["VoiceServer"]; }
            set { this["VoiceServer"] = value; }
        }
    }
}
