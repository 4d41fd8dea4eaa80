using System;
using System.Runtime.InteropServices;

namespace NetVoiceClient.TeamSpeak
{
    /// <summary>
    /// Log targets of the client library; TS3Client.Initialize asks for none.
    /// </summary>
    public enum LogTypes
    {
        LogType_NONE = 0x0000,
        LogType_FILE = 0x0001,
        LogType_CONSOLE = 0x0002,
        LogType_USERLOGGING = 0x0004
    }

    /// <summary>
    /// Client variables the library can be asked for by GetClientValue.
    /// </summary>
    public enum ClientProperties
    {
        CLIENT_UNIQUE_IDENTIFIER = 0,
        CLIENT_NICKNAME,
        CLIENT_VERSION,
        CLIENT_PLATFORM,
        CLIENT_FLAG_TALKING,
        CLIENT_INPUT_MUTED,
        CLIENT_OUTPUT_MUTED
    }

    /// <summary>
    /// Channel variables of the library.
    /// </summary>
    public enum ChannelProperties
    {
        CHANNEL_NAME = 0,
        CHANNEL_TOPIC,
        CHANNEL_DESCRIPTION,
        CHANNEL_PASSWORD
    }

    /// <summary>
    /// Notification entry points handed to ts3client_initClientLib, one function pointer each; a
    /// zero pointer means the event is not wanted.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct client_callback_struct
    {
        public IntPtr onConnectStatusChangeEvent;
        public IntPtr onServerProtocolVersionEvent;
        public IntPtr onNewChannelEvent;
        public IntPtr onNewChannelCreatedEvent;
        public IntPtr onDelChannelEvent;
        public IntPtr onClientMoveEvent;
        public IntPtr onClientMoveSubscriptionEvent;
        public IntPtr onClientMoveTimeoutEvent;
        public IntPtr onTalkStatusChangeEvent;
        public IntPtr onIgnoredWhisperEvent;
        public IntPtr onServerErrorEvent;
        public IntPtr onServerStopEvent;
    }

    /// <summary>
    /// The rarely used notifications; zero pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct client_callbackrare_struct
    {
        public IntPtr onClientBanFromServerEvent;
        public IntPtr onClientKickFromServerEvent;
    }
}
